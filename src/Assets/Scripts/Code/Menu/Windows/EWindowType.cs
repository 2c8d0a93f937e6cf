/// <summary>
/// Names the menu windows; WindowsController.ShowWindow has one case for each of them.
/// </summary>
public enum EWindowType
{
    MAIN_MENU,
    OPTIONS,
    SHOP,
    SIMULATION,
    SELECT_LOCATION
}

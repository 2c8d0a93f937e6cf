/// <summary>
/// Attachment kinds; Weapons.Part builds a silencer, laser or buttstock for each.
/// </summary>
public enum EWeaponParts
{
    SILENCER,
    LASER,
    BUTT
}

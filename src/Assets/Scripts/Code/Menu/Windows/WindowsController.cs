/*
 * Switches the menu between its five windows and ties the menu to PlayerData. Awake loads the
 * player data before Start opens PlayerData.StartWindow, so the first window shown sees loaded
 * data. ShowWindow hides all five windows and then calls OnShow on the requested one. Data is
 * saved on quit, and StartLocation loads the scene named by PlayerData.CurrentLocation.
 */
using UnityEngine;

public class WindowsController : MonoBehaviour
{
    public MainMenuWindow MainMenu;
    public OptionsWindow Options;
    public ShopWindow Shop;
    public SimulationWindow Simulation;
    public SelectLocationWindow SelectLocation;

    public void Awake()
    {
        PlayerData.LoadData();
    }

    public void Start()
    {
        ShowWindow(PlayerData.StartWindow);
    }

    public void ShowWindow(EWindowType _type)
    {
        // Every window is deactivated first, so at most one stays active; deactivating an active
        // window also runs its OnDisable, which destroys any weapon model it shows.
        MainMenu.gameObject.SetActive(false);
        Options.gameObject.SetActive(false);
        Shop.gameObject.SetActive(false);
        Simulation.gameObject.SetActive(false);
        SelectLocation.gameObject.SetActive(false);

        switch (_type)
        {
            case EWindowType.MAIN_MENU:
                MainMenu.OnShow();
                break;
            case EWindowType.OPTIONS:
                Options.OnShow();
                break;
            case EWindowType.SHOP:
                Shop.OnShow();
                break;
            case EWindowType.SIMULATION:
                Simulation.OnShow();
                break;
            case EWindowType.SELECT_LOCATION:
                SelectLocation.OnShow();
                SelectLocation.initialize();
                break;
        }
    }

    public void ShowMainMenu()
    {
        ShowWindow(EWindowType.MAIN_MENU);
    }

    public void ShowOptions()
    {
        ShowWindow(EWindowType.OPTIONS);
    }

    public void ShowShop()
    {
        ShowWindow(EWindowType.SHOP);
    }

    public void ShowSimulation()
    {
        ShowWindow(EWindowType.SIMULATION);
    }

    public void ShowSelectLocation()
    {
        ShowWindow(EWindowType.SELECT_LOCATION);
    }

    public void OnApplicationQuit()
    {
        PlayerData.SaveData();
    }

    public void StartLocation()
    {
        Application.LoadLevel(PlayerData.CurrentLocation);
    }
}

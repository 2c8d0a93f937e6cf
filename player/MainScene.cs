// The Main scene: menu windows, money bar, weapon stage and camera, as the editor's scene file holds them.
using System.Collections.Generic;
using UnityEngine;
using Make = Build;

public static class MainScene
{
    /// <summary>
    /// Inside this class the name Build means this method, which is why the helper class is reached
    /// through the alias Make.
    /// </summary>
    public static void Build()
    {
        WindowsController windows = Make.Add<WindowsController>("WindowsController");

        Transform ui = Make.Add<UIRoot>("UI Root").transform;
        // Set before any child is created, since Make.Obj copies the parent's layer to each new
        // widget.
        ui.gameObject.layer = 5;
        // 720 widget units fill the 2-unit view of the orthographic size 1 camera, so positions
        // read as pixels of a 720-high screen.
        ui.localScale = Vector3.one * (2f / 720f);
        Camera uiCamera = Make.Add<Camera>("Camera", ui);
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1;
        uiCamera.gameObject.AddComponent<UICamera>();

        // Starting at z -0.6 matches the rotation Distance of 0.6 from the origin, where
        // WeaponPoint stands.
        Camera mainCamera = Make.Add<Camera>("Main Camera", null, 0, 0, -0.6f);
        mainCamera.gameObject.tag = "MainCamera";
        RotationController rotation = mainCamera.gameObject.AddComponent<RotationController>();
        rotation.CameraRoot = mainCamera.transform;
        rotation.Distance = 0.6f;
        rotation.RotationSpeed = 0.5f;
        rotation.RotationSmooth = 10;
        rotation.WeaponRotation = new Vector3(0, -90, 0);
        Transform weaponPoint = Make.Obj("WeaponPoint").transform;
        // A thin 10 by 10 box 1.5 behind the origin, on the far side of the weapon from the
        // camera.
        Make.Box(Make.Obj("Backdrop", null, 0, 0, 1.5f), new Vector3(10, 10, 0.1f));

        MoneyBar bar = Make.Add<MoneyBar>("MoneyBar", ui, 0, 320);
        bar.MoneyText = Make.Label("Money", bar.transform, "", 500, 0);
        // Offset 320 down from the bar's own y of 320, which puts the message at screen center.
        bar.NeedMoney = Make.Obj("NeedMoney", bar.transform, 0, -320);
        Make.Label("Message", bar.NeedMoney.transform, "Not enough money");
        Make.Button("Close", bar.NeedMoney.transform, bar, "CloseNeedMoney", 0, -100);
        bar.SoundClick = Make.Button("Sound", bar.transform, bar, "ChangeStateSound", 580, 0).GetComponent<UISprite>();
        bar.SoundClick.spriteName = "Music_On";
        bar.Music = Make.Add<AudioSource>("Music", bar.transform);
        // A 120-second looping clip for the menu music, shared with the main menu window below.
        bar.Music.clip = Make.Sound("music", 120);
        bar.Music.loop = true;

        // Window creates each window inactive; their buttons call WindowsController methods by
        // name to switch between them.
        MainMenuWindow menu = Window<MainMenuWindow>("MainMenu", ui);
        menu.MusicSource = bar.Music;
        Make.Button("Shop", menu.transform, windows, "ShowShop", 0, 150);
        Make.Button("Simulation", menu.transform, windows, "ShowSimulation", 0, 50);
        Make.Button("Play", menu.transform, windows, "ShowSelectLocation", 0, -50);
        Make.Button("Options", menu.transform, windows, "ShowOptions", 0, -150);

        OptionsWindow options = Window<OptionsWindow>("Options", ui);
        options.ToggleControl = Toggle("Control", options.transform, options, "ChangeControll", 0, 150);
        options.ToggleYAxis = Toggle("InvertY", options.transform, options, "ChangeYAxis", 0, 50);
        options.SensivitySlider = Make.Add<UISlider>("Sensivity", options.transform, 0, -50);
        EventDelegate sensivity = Make.Call(options, "SensivityChange");
        // The parameter reads the slider's value property, so SensivityChange is called with the
        // slider's current value on each change.
        sensivity.parameters = new[] { new EventDelegate.Parameter(options.SensivitySlider, "value") };
        options.SensivitySlider.onChange.Add(sensivity);
        // Only the UIToggle of the sound and music checkboxes is kept; their ToggleState still
        // updates the sprites.
        options.Sound = Toggle("Sound", options.transform, options, "SoundsChange", -200, -150).ToggleButton;
        options.Music = Toggle("Music", options.transform, options, "MusicChange", 200, -150).ToggleButton;
        Make.Button("Back", options.transform, windows, "ShowMainMenu", -500, -300);

        ShopWindow shop = Window<ShopWindow>("Shop", ui);
        shop.LinePrefab = Make.Add<ShopItemLine>("Line", shop.transform);
        shop.LinePrefab.Back = Make.Sprite("Back", shop.LinePrefab.transform, "weapon_slot");
        shop.LinePrefab.Icon = Make.Sprite("Icon", shop.LinePrefab.transform);
        // The line is an inactive template; the shop places copies of it under Grid.
        shop.LinePrefab.gameObject.SetActive(false);
        shop.Grid = Make.Obj("Grid", shop.transform, -450, 0).transform;
        // The shop and simulation windows share this one WeaponPoint, so only one of them should
        // place a weapon there at a time.
        shop.WeaponPoint = weaponPoint;
        List<WeaponParametersLine> rows = new List<WeaponParametersLine>();
        foreach (EWeaponPrameter type in new[] { EWeaponPrameter.DAMAGE, EWeaponPrameter.ACCURACY, EWeaponPrameter.AMMO, EWeaponPrameter.FIRE_RATE })
        {
            // The y comes from rows.Count before each Add, giving 200, 100, 0 and -100 for the
            // four parameters in order.
            rows.Add(Row(type, shop.transform, 200 - 100 * rows.Count));
        }
        shop.ParametersLines = rows.ToArray();
        shop.BuyPanel = Make.Obj("BuyPanel", shop.transform, 0, -250);
        shop.CostLabel = Make.Label("Cost", shop.BuyPanel.transform);
        Make.Button("Buy", shop.BuyPanel.transform, shop, "BuyWeapon", 150, 0);
        shop.BuyPanel.SetActive(false);
        Make.Button("Back", shop.transform, windows, "ShowMainMenu", -500, -300);

        SimulationWindow simulation = Window<SimulationWindow>("Simulation", ui);
        // The full-screen background drives the camera rotation: pressing calls StartPress and
        // releasing calls StopPress.
        UISprite background = Make.PressArea("Background", simulation.transform, rotation, "StartPress", "StopPress").GetComponent<UISprite>();
        background.width = 1280;
        background.height = 720;
        simulation.LinePrefab = Make.Add<WeaponPartLine>("Line", simulation.transform);
        simulation.LinePrefab.Name = Make.Label("Name", simulation.LinePrefab.transform);
        simulation.LinePrefab.Back = Make.Sprite("Back", simulation.LinePrefab.transform, "weapon_part");
        simulation.LinePrefab.Icon = Make.Sprite("Icon", simulation.LinePrefab.transform);
        simulation.LinePrefab.Lock = Make.Sprite("Lock", simulation.LinePrefab.transform, "lock").gameObject;
        simulation.LinePrefab.gameObject.SetActive(false);
        simulation.Grid = Make.Obj("Grid", simulation.transform, 500, 0).transform;
        simulation.WeaponPoint = weaponPoint;
        simulation.Rotation = rotation;
        Make.Button("Back", simulation.transform, windows, "ShowMainMenu", -500, -300);

        windows.MainMenu = menu;
        windows.Options = options;
        windows.Shop = shop;
        windows.Simulation = simulation;
        windows.SelectLocation = SelectLocation(ui, windows);

        WeaponController weapons = Make.Add<WeaponController>("WeaponController");
        weapons.FindWeapons();

        MoPubController banner = Make.Add<MoPubController>("Banner", ui, 0, -310);
        banner.Target = banner.transform;
        banner.GUICamera = uiCamera;
        // The banner is positioned at its own transform near the bottom edge and uses the UI
        // camera to place it.
        banner.NeedShow = true;

        GameObject lights = Make.Add<LightPrarameters>("Lights", null, 0, 2, -1).gameObject;
        Make.Add<Light>("Key Light", lights.transform).intensity = 1;
        // The fill light sits 1 unit to the side of the key light at half its intensity.
        Make.Add<Light>("Fill Light", lights.transform, 1, 0, 0).intensity = 0.5f;
    }

    static T Window<T>(string name, Transform ui) where T : WindowBase
    {
        T window = Make.Add<T>(name, ui);
        // Deactivated right after creation, so every window starts hidden.
        window.gameObject.SetActive(false);
        return window;
    }

    // a checkbox: UIToggle with its Background and Checkmark, shown by ToggleState
    static ToggleState Toggle(string name, Transform parent, MonoBehaviour target, string method, float x, float y)
    {
        ToggleState state = Make.Add<ToggleState>(name, parent, x, y);
        state.ToggleButton = state.gameObject.AddComponent<UIToggle>();
        state.Background = Make.Sprite("Background", state.transform, "checkbox").gameObject;
        state.Checkmark = Make.Sprite("Checkmark", state.transform, "checkmark").gameObject;
        // Called once before any delegate is added so the sprites match the toggle's starting
        // value; on each change SetState runs before the target's method because it was added
        // first.
        state.SetState();
        state.ToggleButton.onChange.Add(Make.Call(state, "SetState"));
        state.ToggleButton.onChange.Add(Make.Call(target, method));
        return state;
    }

    static WeaponParametersLine Row(EWeaponPrameter type, Transform parent, float y)
    {
        // With null target and method the button gets no delegate, so ChangeState can be added
        // once the row component exists; the name is the enum name, e.g. "DAMAGE".
        UIButton button = Make.Button(type.ToString(), parent, null, null, 150, y);
        WeaponParametersLine row = button.gameObject.AddComponent<WeaponParametersLine>();
        button.onClick.Add(Make.Call(row, "ChangeState"));
        row.ParameterType = type;
        row.ColorTween = button.gameObject.AddComponent<TweenColor>();
        row.ColorTween.to = new Color(1, 0.8f, 0.3f, 1);
        row.ColorTween.duration = 0.3f;
        // Both tweens start disabled: the color goes toward (1, 0.8, 0.3) and the y scale toward
        // 1.5 over 0.3 s once enabled.
        row.ColorTween.enabled = false;
        row.ScaleTween = button.gameObject.AddComponent<TweenScale>();
        row.ScaleTween.to = new Vector3(1, 1.5f, 1);
        row.ScaleTween.duration = 0.3f;
        row.ScaleTween.enabled = false;
        row.BaseParameter = Make.Add<UISlider>("Base", row.transform, 0, 10);
        row.UpgradeParameter = Make.Add<UISlider>("Upgrade", row.transform, 0, -10);
        // Both sliders start empty until the shop fills them for a weapon.
        row.BaseParameter.value = row.UpgradeParameter.value = 0;
        row.BuyPanel = Make.Obj("BuyPanel", row.transform, 250, 0);
        row.Cost = Make.Label("Cost", row.BuyPanel.transform);
        Make.Button("Buy", row.BuyPanel.transform, row, "Buy", 100, 0);
        row.BuyPanel.SetActive(false);
        row.MessagePanel = Make.Obj("MessagePanel", row.transform, 250, 0);
        Make.Label("Message", row.MessagePanel.transform, "Maximum level");
        row.MessagePanel.SetActive(false);
        return row;
    }

    static SelectLocationWindow SelectLocation(Transform ui, WindowsController windows)
    {
        SelectLocationWindow select = Window<SelectLocationWindow>("SelectLocation", ui);
        select.windowsController = windows;
        select.scrollView = Make.Add<UIScrollView>("Locations", select.transform, -450, 0);
        string[] names = { "Factory Small", "Factory Big", "City" };
        select.btLocations = new UIButton[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // The three location buttons sit at y 150, 0 and -150 and share one click handler.
            select.btLocations[i] = Make.Button("btLocation" + (i + 1), select.scrollView.transform, select, "btLocationClick", 0, 150 - 150 * i);
            select.btLocations[i].normalSprite = "location_plane_9-slise";
            Make.Label("Label Name", select.btLocations[i].transform, names[i]);
        }
        Make.Button("Up", select.transform, select, "btUpLocationClick", -450, 300);
        Make.Button("Down", select.transform, select, "btDownLocationsClick", -450, -300);

        Transform levels = Make.Obj("Levels", select.transform, 100, 0).transform;
        select.levelButtons = new ButtonLevel[Saves.LEVELS_IN_LOCATION];
        for (int i = 0; i < select.levelButtons.Length; i++)
        {
            // Seven buttons per row: x is -300 + 100 * (i % 7) and y is 150 - 120 * (i / 7), so i
            // 8 lands at (-200, 30).
            UIButton button = Make.Button("btLevel_" + (i + 1), levels, select, "btLevelClick", -300 + 100 * (i % 7), 150 - 120 * (i / 7));
            ButtonLevel level = select.levelButtons[i] = button.gameObject.AddComponent<ButtonLevel>();
            level.button = button;
            level.background = button.GetComponent<UISprite>();
            // Replaces the name-based sprite that Button set, so every level button shares one
            // slot sprite.
            button.normalSprite = "location_slot";
            level.icon = Make.Sprite("Icon", button.transform, "location_one");
            level.iconLocked = Make.Sprite("Locked", button.transform, "lock").gameObject;
            level.star1 = Make.Sprite("Star1", button.transform, "star_empty", -30, -40);
            level.star2 = Make.Sprite("Star2", button.transform, "star_empty", 0, -40);
            level.star3 = Make.Sprite("Star3", button.transform, "star_empty", 30, -40);
        }

        select.labelLocationName = Make.Label("LocationName", select.transform, "", 100, 300);
        select.btPlay = Make.Button("btPlay", select.transform, select, "btPlayClick", 450, -300);
        UISprite message = Make.Sprite("Message", select.transform, "message_back", 100, -250);
        select.labelMessage = Make.Label("Label", message.transform);

        select.adaptedPanel = Make.Obj("AdaptedPanel", select.transform);
        select.adaptedText = Make.Label("Text", select.adaptedPanel.transform, "Levels are adapted to your weapon");
        Make.Button("Ok", select.adaptedPanel.transform, select, "hideAdaptedPanel", 0, -100);
        select.adaptedPanel.SetActive(false);

        select.NeedPanel = Make.Obj("NeedPanel", select.transform);
        select.NeedText = Make.Label("Text", select.NeedPanel.transform);
        select.NeedPanel.SetActive(false);

        select.lockedPanel = Make.Obj("LockedPanel", select.transform);
        Make.Label("Text", select.lockedPanel.transform, "Location is locked");
        Make.Button("Ok", select.lockedPanel.transform, select, "hideLockedPanel", 0, -100);
        select.lockedPanel.SetActive(false);
        return select;
    }
}

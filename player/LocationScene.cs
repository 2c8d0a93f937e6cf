// The location scenes of the shooting range (UI, player rig, 21 levels of spots and target places) and the target, marker, decal and particle prefabs.
using System.Collections.Generic;
using UnityEngine;

public static class LocationScene
{
    /// <summary>
    /// Height of the yaw pivot above the player rig's origin, which puts the camera at eye level.
    /// </summary>
    private const float EyeHeight = 1.2f;

    /// <summary>
    /// Filled once by Register and shared by every location scene; the list order fixes the indices
    /// AutoTarget uses: 0 hostage, 1 TYPE1, 2 TYPE2, 3 TYPE3.
    /// </summary>
    private static List<GameObject> targets;
    private static GameObject marker, decal, particles, targetParticles;

    public static void Register()
    {
        targets = Build.List(Target("Target Hostage", TargetType.HOSTAEGE), Target("Target Type1", TargetType.TYPE1),
            Target("Target Type2", TargetType.TYPE2), Target("Target Type3", TargetType.TYPE3));
        marker = Engine.Prefab("Marker", go =>
        {
            UISprite sprite = go.AddComponent<UISprite>();
            sprite.spriteName = "marker";
            sprite.width = 80;
            sprite.height = 80;
            // The health label sits 40 units above the marker sprite's center.
            Build.Label("Health", go.transform, "", 0, 40);
        });
        decal = Engine.Prefab("Bullet Decal", go => go.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f));
        particles = Engine.Prefab("Bullet Particles", go => { });
        targetParticles = Engine.Prefab("Bullet Target Particles", go => { });
        // All seven location scenes share one builder, so their layouts are the same.
        foreach (string scene in new string[] { "LocationFactorySmall1", "LocationFactorySmall2", "LocationFactorySmall3",
            "LocationFactoryBig1", "LocationFactoryBig2", "LocationCity1", "LocationCity2" })
        {
            Engine.RegisterScene(scene, BuildScene);
        }
    }

    // A target on its platform: the figure (a zombie, or a hostage on the hostage target) and a hostage beside it, each lying down until shown.
    private static GameObject Target(string name, TargetType type)
    {
        return Engine.Prefab(name, go =>
        {
            TargetController tc = go.AddComponent<TargetController>();
            tc.targetType = type;
            tc.platform = Build.Obj("Platform", go.transform);
            // On the hostage target the main figure is itself hostage-sized and flagged as a
            // hostage.
            tc.targetZombie = Figure("Figure", go.transform, 0, 0, type == TargetType.HOSTAEGE);
            // The extra hostage stands 0.55 to the side and 0.15 behind the main figure.
            tc.targetHostage = Figure("Hostage", go.transform, 0.55f, 0.15f, true);
            tc.targetHostage.SetActive(false);
            // The head box sits at 1.65, inside the top of the 1.8-high figure, and moves with it
            // because it is its child.
            tc.head = Build.Obj("Head", tc.targetZombie.transform, 0, 1.65f, 0);
            Build.Box(tc.head, new Vector3(0.3f, 0.25f, 0.3f));
            tc.head.SetActive(false);
            tc.markerPosition = Build.Obj("Marker Position", go.transform, 0, 2.1f, 0).transform;
        });
    }

    private static GameObject Figure(string name, Transform parent, float x, float z, bool hostage)
    {
        GameObject go = Build.Obj(name, parent, x, 0, z);
        // A box 1.8 high centered at 0.9 has its bottom on the figure's origin, so figures stand
        // on the platform; hostages get a 0.5 width, others 0.7.
        Build.Box(go, new Vector3(hostage ? 0.5f : 0.7f, 1.8f, 0.1f), new Vector3(0, 0.9f, 0));
        go.AddComponent<TargetCollider>().isHostage = hostage;
        return go;
    }

    private static void BuildScene()
    {
        BuildUI();
        BuildPlayer();

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.audio.clip = Build.Sound("Prepare", 5f);
        // The order of this array is the order SoundManager indexes its sounds by.
        sound.sounds = new AudioClip[] { Build.Sound("Target Activate"), Build.Sound("Sudden death"), Build.Sound("Winner", 2f), Build.Sound("Looser", 2f) };

        GameObject environment = Build.Obj("Environment");
        // A 1-thick box centered at y -0.5 puts the ground's top at y 0, where spots and figures
        // stand; centered at z 10 and 100 wide it spans z -40 to 60, and the wall at z 25 rises
        // from y 0 to 10 behind the farthest auto target at z 13.
        Build.Box(Build.Obj("Ground", environment.transform, 0, -0.5f, 10), new Vector3(100, 1, 100));
        Build.Box(Build.Obj("Wall", environment.transform, 0, 5, 25), new Vector3(100, 10, 1));

        GameLogic logic = Build.Add<GameLogic>("GameLogic");
        logic.targetsManager = Build.Add<TargetsManager>("Targets Manager", logic.transform);
        // A copy, so the manager works on its own list and the shared static list stays as
        // Register made it.
        logic.targetsManager.prefTargets = new List<GameObject>(targets);
        logic.playerMove = Build.Add<PlayerMove>("Player Move", logic.transform);
        logic.playerMove.moveSpeed = 1.5f;
        logic.prefabBulletDecal = decal;
        logic.prefabMarker = marker;
        logic.prefabBulletParticles = particles;
        logic.prefabBulletTargetParticles = targetParticles;
        // Levels are appended in order, so levels[i] is the object named "Level" + (i + 1).
        for (int i = 0; i < Saves.LEVELS_IN_LOCATION; i++)
        {
            logic.levels.Add(Level(logic.transform, i));
        }
    }

    private static void BuildUI()
    {
        GameObject root = new GameObject("UI Root");
        // Layer 5 is Unity's built-in UI layer; it must be set before any child is added because
        // Build.Obj copies the parent's layer.
        root.layer = 5;
        root.AddComponent<UIRoot>();
        Camera camera = Build.Add<Camera>("Camera", root.transform);
        camera.orthographic = true;
        // An orthographic size of 1 shows 2 world units of height; with the root scaled by 2/720
        // at the end, 720 widget units fill that height, so positions read as pixels of a 720-high
        // screen centered on (0,0), e.g. y 320 is near the top edge.
        camera.orthographicSize = 1;
        camera.gameObject.AddComponent<UICamera>();
        GUIManager manager = root.AddComponent<GUIManager>();

        GUIGame game = Build.Add<GUIGame>("Game", root.transform);
        Transform g = game.transform;
        // The tap area gets only a press handler and is sized to the whole 1280 by 720 reference
        // screen.
        game.tapArea = Build.PressArea("Tap Area", g, game, "tapAreaClick", null).gameObject;
        game.tapArea.GetComponent<UISprite>().width = 1280;
        game.tapArea.GetComponent<UISprite>().height = 720;
        game.aim = Build.Sprite("Aim", g, "aim").gameObject.AddComponent<Aim>();
        game.labelAmmo = Build.Label("Ammo", g, "0", 560, -300);
        game.labelAmmoMultiply = Build.Label("Ammo Multiply", g, "1x", 600, -250);
        GameObject bullets = Build.Obj("Bullets", g, 600, -330);
        UISprite bullet = Build.Sprite("Bullet", bullets.transform, "bullet");
        bullet.width = 8;
        bullet.height = 24;
        // The bullet widget under "Bullets" and the inactive counter label below serve as
        // templates for GUIGame.
        game.prefabBullet = bullet.gameObject;
        game.prefabCounter = Build.Label("Counter", g, "", 0, 100).gameObject;
        game.prefabCounter.SetActive(false);
        game.labelTime = Build.Label("Time", g, "0:00", 0, 320);
        game.labelTimeMilliseconds = Build.Label("Time Milliseconds", g, ".00", 60, 320);
        game.txtInfo = Build.Label("Info", g, "", -500, 250);

        VirtualJoystickRegion joystick = Build.Add<VirtualJoystickRegion>("Joystick", g, -440, -160);
        joystick.radius = 100;
        joystick.background = Build.Sprite("Background", joystick.transform, "joystick_back").gameObject;
        joystick.joystick = Build.Sprite("Thumb", joystick.transform, "joystick");
        // The joystick's press trigger is added directly, since PressArea would also give it a
        // sprite of its own.
        joystick.gameObject.AddComponent<UIEventTrigger>().onPress.Add(Build.Call(joystick, "startTouch"));
        game.joystick = joystick;

        // PressArea takes no coordinates, so the fire area is placed after it is made.
        Build.PressArea("Fire", g, game, "btFirePress", "btFireRelease").transform.localPosition = new Vector3(480, -120, 0);
        Build.Button("Reload", g, game, "btReloadPress", 560, 60);
        Build.Button("Zoom", g, game, "btAimClick", 460, 60);
        Build.Button("Pause", g, game, "btPauseClick", 580, 300);
        game.SoundClick = Build.Button("Sound", g, game, "btSoundClick", 460, 300).GetComponent<UISprite>();
        game.btSwitchMode = Build.Button("Switch Mode", g, game, "btSwitchClick", 380, -260);
        // Replaces the name-based sprite Button set, which would be "Switch Mode".
        game.btSwitchMode.normalSprite = "auto_aim";
        game.labelSwitchMode = Build.Label("Label", game.btSwitchMode.transform, "auto");

        GUIPause pause = Build.Add<GUIPause>("Pause", root.transform);
        Build.Label("Title", pause.transform, "PAUSE", 0, 150);
        Build.Button("Resume", pause.transform, pause, "btResumeClick", 0, 0);
        Build.Button("Menu", pause.transform, pause, "btMenuClick", 0, -120);

        GUIGameResult result = Build.Add<GUIGameResult>("Result", root.transform);
        result.gameObject.AddComponent<UIPanel>();
        result.back = Build.Sprite("Result Back", root.transform, "result_back");
        result.container = Build.Obj("Container", result.transform).transform;
        Transform c = result.container;
        result.labelTime = Build.Label("Time", c, "", 150, 150);
        result.labelAccuracy = Build.Label("Accuracy", c, "", 150, 100);
        result.labelMoney = Build.Label("Money", c, "", 150, 50);
        result.labelScore = Build.Label("Score", c, "", 150, 0);
        result.labelTargets = Build.Label("Targets", c, "", 150, -50);
        result.labelHeadshots = Build.Label("Headshots", c, "", 150, -100);
        result.labelBestScore = Build.Label("Best Score", c, "", 150, -150);
        result.star1 = Build.Sprite("Star1", c, "star", -100, 230);
        result.star2 = Build.Sprite("Star2", c, "star", 0, 250);
        result.star3 = Build.Sprite("Star3", c, "star", 100, 230);
        result.containerFiled = Build.Obj("Failed", c, 0, 230);
        Build.Label("Label", result.containerFiled.transform, "LEVEL FAILED");
        result.newRecordContainer = Build.Sprite("New Record", c, "new_record", 300, -150);
        result.newRecordLabel = Build.Label("Label", result.newRecordContainer.transform, "NEW RECORD");
        result.newUnderline1 = Build.Sprite("Underline1", result.newRecordContainer.transform, "underline", 0, -20);
        result.newUnderline2 = Build.Sprite("Underline2", result.newRecordContainer.transform, "underline", 0, 20);
        Build.Button("Menu", c, result, "btMainMenuClick", 0, -250);

        GUIReplayMessage replay = Build.Add<GUIReplayMessage>("Replay Message", root.transform);
        Build.Button("Ok", replay.transform, replay, "btOkClick", 0, -100);

        manager.guiGame = game;
        manager.guiPause = pause;
        manager.guiGameResult = result;
        manager.guiReplayMessage = replay;
        manager.fade = Build.Add<UIPanel>("Fade", root.transform);
        UISprite black = Build.Sprite("Black", manager.fade.transform, "black");
        black.width = 1280;
        black.height = 720;

        // scaled last, so that the widgets under it keep a local scale of 1
        root.transform.localScale = Vector3.one * (2f / 720f);
    }

    private static void BuildPlayer()
    {
        // Rig order is Player Controller, then Rotation Y at eye height, then Rotation X, then
        // Steps, then the camera and weapon, so pitch is applied inside yaw and the step sway
        // moves camera and weapon together.
        GamePlayerController player = new GameObject("Player Controller").AddComponent<GamePlayerController>();
        player.containerRotationY = Build.Obj("Rotation Y", player.transform, 0, EyeHeight, 0).transform;
        player.containerRotationX = Build.Obj("Rotation X", player.containerRotationY).transform;
        GameObject steps = Build.Obj("Steps", player.containerRotationX);
        player.tweenPositionSteps = steps.AddComponent<TweenPosition>();
        player.tweenPositionSteps.to = new Vector3(0, 0.04f, 0);
        player.tweenPositionSteps.duration = 0.35f;
        player.tweenRotationSteps = steps.AddComponent<TweenRotation>();
        player.tweenRotationSteps.from = new Vector3(0, 0, -1);
        player.tweenRotationSteps.to = new Vector3(0, 0, 1);
        // The roll tween lasts twice as long as the bob tween, so the camera rolls from -1 to 1
        // degree once per two bobs of 0.04 units.
        player.tweenRotationSteps.duration = 0.7f;
        foreach (UITweener tween in new UITweener[] { player.tweenPositionSteps, player.tweenRotationSteps })
        {
            tween.style = UITweener.Style.PingPong;
            // PingPong runs each tween back and forth; both start disabled so the view is still
            // until the controller enables them.
            tween.enabled = false;
        }
        Camera camera = Build.Add<Camera>("Main Camera", steps.transform);
        camera.gameObject.tag = "MainCamera";
        camera.fieldOfView = 60;
        // A near plane of 0.01 still draws geometry one centimeter from the camera.
        camera.nearClipPlane = 0.01f;
        player.weaponParent = Build.Obj("Weapon", camera.transform).transform;
    }

    // Spot1 at the level's origin looking along +z; Spot2 ahead, reached by a path with targets on the way.
    private static GameObject Level(Transform parent, int index)
    {
        GameObject level = Build.Obj("Level" + (index + 1), parent);
        Build.Obj("Spot1", level.transform);
        Spot(level.transform, "Spot1 Targets", Vector3.zero, index);

        // The x offset cycles with the level index: 0 gives 0, 1 gives 2, 2 gives -2, 3 gives 0
        // again; Spot2 is always 10 ahead.
        Vector3 spot2 = new Vector3(((index + 1) % 3 - 1) * 2f, 0, 10);
        GameObject spot = Build.Obj("Spot2", level.transform, spot2.x, spot2.y, spot2.z);
        iTweenPath path = spot.AddComponent<iTweenPath>();
        path.pathName = "Spot2";
        // The path runs from the level origin straight ahead to z 6 at Spot2's x, then on to
        // Spot2.
        path.nodes = Build.List(Vector3.zero, new Vector3(spot2.x, 0, 6), spot2);
        Transform auto = Build.Add<AutoTargetShow>("Auto Targets", spot.transform).transform;
        // Indices 0 to 8 use TYPE1, 9 to 18 TYPE2 and 19 upward TYPE3; as indices into targets,
        // none is ever the hostage.
        int type = index >= 19 ? 3 : index >= 9 ? 2 : 1;
        // Placed 3 beyond Spot2 and turned 180 degrees to face back along the path.
        AutoTarget(auto, type, spot2 + new Vector3(0, 0, 3), 180);
        if (index % 2 == 1)
        {
            // Odd indices add a TYPE1 target 3 to the right of Spot2's line at z 7; a yaw of -90
            // turns it to face -x, toward the path.
            AutoTarget(auto, 1, new Vector3(spot2.x + 3, 0, 7), -90);
        }
        // Spot2's places use index + 1, so its group size, movable width and extra target count
        // follow the next level's pattern.
        Spot(level.transform, "Spot2 Targets", spot2, index + 1);

        level.SetActive(false);
        return level;
    }

    private static void AutoTarget(Transform parent, int type, Vector3 position, float angleY)
    {
        GameObject target = (GameObject)Object.Instantiate(targets[type]);
        // Named from the child count before it is reparented, so the first is Target1 and the
        // second Target2.
        target.name = "Target" + (parent.childCount + 1);
        target.SetActive(false);
        target.transform.parent = parent;
        // Set after parenting and in world space, so the position does not depend on where the
        // parent sits.
        target.transform.position = position;
        target.transform.rotation = Quaternion.Euler(0, angleY, 0);
    }

    // Places relative to the spot, the player looking along +z: one straight ahead, two to the sides, a movable one, a group.
    private static void Spot(Transform level, string name, Vector3 origin, int index)
    {
        GameObject spot = Build.Obj(name, level, origin.x, origin.y, origin.z);
        Place(spot.transform, 0, 5).rotateToPlayer = true;
        Place(spot.transform, -4.5f, 4.5f).rotateToPlayer = true;
        TargetPlace side = Place(spot.transform, 5, 3);
        side.rotateToPlayer = true;
        side.forceWithoutHostage = true;
        TargetPlace movable = Place(spot.transform, 0, 8);
        movable.isMovable = true;
        movable.transform.localRotation = Quaternion.Euler(0, 180, 0);
        // The movable place's x scale cycles with the index: 1.5, 2, 2.5, then 1.5 again.
        movable.transform.localScale = new Vector3(1.5f + index % 3 * 0.5f, 1, 1);
        int groupSize = index % 2 == 1 ? 3 : 2;
        for (int i = 0; i < groupSize; i++)
        {
            // Three members sit at x -1.5, 0 and 1.5 with the middle one pushed back to z 10; two
            // sit at -1.5 and 1.5 at z 9; the divisor groupSize - 1 is at least 1.
            TargetPlace member = Place(spot.transform, -1.5f + i * 3f / (groupSize - 1), i == 1 && groupSize == 3 ? 10 : 9);
            member.groupIndex = 1;
            member.rotateToPlayer = true;
        }
        // childCount counts only the places made above, 4 plus the group, so 6 or 7, and every ten
        // levels add one: index 12 with two group members gives 6 + 1 = 7.
        spot.AddComponent<SpotTargets>().targetsCount = spot.transform.childCount + index / 10;
    }

    private static TargetPlace Place(Transform spot, float x, float z)
    {
        // Named by position among the spot's children, so the first place is Place1.
        return Build.Add<TargetPlace>("Place" + (spot.childCount + 1), spot, x, 0, z);
    }
}

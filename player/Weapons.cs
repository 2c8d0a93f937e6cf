// Weapon prefabs (Resources "Weapons/<name>") with their handling rig and animation clips, and the M-weapon rig scene.
using UnityEngine;

public static class Weapons
{
    /// <summary>
    /// Kind picks the component Make adds (Shotgun, Revolver, or a plain WeaponBase for Pistol and
    /// Auto), the slide or hammer handle, the safety states and the reload clips.
    /// </summary>
    enum Kind { Pistol, Auto, Shotgun, Revolver }

    /// <summary>
    /// One row of Table: Damage, Precision, FireRate and Ammo become ValueBase base values, Cost
    /// sets their cost coefficient, and Length places the muzzle, silencer, laser and buttstock.
    /// </summary>
    class Spec
    {
        public string Name;
        public Kind Kind;
        public int Cost;
        public float Damage, Precision, FireRate, Ammo;
        public float Length, Shot, Back;   // body length; StartShoot and EndShoot clip lengths
        public EWeaponParts[] Parts;
    }

    /// <summary>
    /// Takes its arguments in Table's column order, so each row fits on one line; the trailing
    /// params become Parts, an empty array when a row lists none.
    /// </summary>
    static Spec W(string name, Kind kind, int cost, float damage, float precision, float fireRate, float ammo,
        float length, float shot, float back, params EWeaponParts[] parts)
    {
        Spec s = new Spec();
        s.Name = name; s.Kind = kind; s.Cost = cost;
        s.Damage = damage; s.Precision = precision; s.FireRate = fireRate; s.Ammo = ammo;
        s.Length = length; s.Shot = shot; s.Back = back; s.Parts = parts;
        return s;
    }

    /// <summary>
    /// Short aliases keep each Table row on one line.
    /// </summary>
    const EWeaponParts SILENCER = EWeaponParts.SILENCER, LASER = EWeaponParts.LASER, BUTT = EWeaponParts.BUTT;

    /// <summary>
    /// Register builds one prefab per row, so a new row adds a weapon under "Weapons/" plus its
    /// Name.
    /// </summary>
    static readonly Spec[] Table =
    {
        W("Gun_01",        Kind.Pistol,   0,    25, 0.5f,  4,    12, 0.2f,  0.1f,  0.1f,  SILENCER, LASER),
        W("Gun_02",        Kind.Pistol,   400,  35, 0.55f, 4,    15, 0.2f,  0.1f,  0.1f,  SILENCER, LASER),
        W("Rifle_01",      Kind.Auto,     800,  30, 0.6f,  8,    30, 0.5f,  0.08f, 0.06f, SILENCER, LASER),
        W("Rifle_02",      Kind.Auto,     1200, 40, 0.65f, 9,    30, 0.5f,  0.08f, 0.06f, SILENCER, LASER),
        W("Uzi_01",        Kind.Auto,     1600, 15, 0.3f,  12,   30, 0.3f,  0.06f, 0.04f, SILENCER),
        W("Uzi_02",        Kind.Auto,     2000, 18, 0.35f, 14,   32, 0.3f,  0.06f, 0.04f, SILENCER),
        W("Shotgun_01",    Kind.Shotgun,  2500, 80, 0.2f,  1,    6,  0.5f,  0.1f,  0.4f,  BUTT),
        W("Shotgun_02",    Kind.Shotgun,  3000, 95, 0.25f, 1.5f, 8,  0.5f,  0.1f,  0.4f,  BUTT),
        W("Machinegun_01", Kind.Auto,     4000, 35, 0.4f,  14,   60, 0.6f,  0.06f, 0.06f, LASER, BUTT),
        W("Revolver_01",   Kind.Revolver, 5000, 60, 0.6f,  2,    6,  0.25f, 0.1f,  0.2f,  LASER),
    };

    /// <summary>
    /// Make reads these shared prefabs and clips, so Register assigns them before its weapon loop;
    /// every weapon refers to the same instances.
    /// </summary>
    static GameObject shell, patron, flash, bullet;
    static AudioClip shoot, silenced, clipOut, clipIn, boltPull, pulBullet, touchBullet;

    public static void Register()
    {
        shoot = Build.Sound("Shoot", 0.3f);
        silenced = Build.Sound("SilencedShoot", 0.2f);
        clipOut = Build.Sound("ClipOut");
        clipIn = Build.Sound("ClipIn");
        boltPull = Build.Sound("BoltPull");
        pulBullet = Build.Sound("PulBullet", 0.2f);
        touchBullet = Build.Sound("TouchBullet", 0.2f);
        // Ejected shells fall under physics and are destroyed 5 seconds after they start.
        shell = Engine.Prefab("Shell", go => { go.AddComponent<Rigidbody>(); go.AddComponent<Lifetime>().Seconds = 5; });
        // A kinematic Rigidbody is not moved by gravity or forces.
        patron = Engine.Prefab("Patron", go => go.AddComponent<Rigidbody>().isKinematic = true);
        flash = Engine.Prefab("Flash", go => go.AddComponent<Lifetime>().Seconds = 0.1f);
        bullet = Engine.Prefab("MBullet", go => { });
        // foreach gives each pass its own s, so each lambda builds the row it was made for.
        foreach (Spec s in Table)
        {
            Engine.RegisterResource("Weapons/" + s.Name, Engine.Prefab(s.Name, go => Make(go, s)));
        }
        // Rig builds the scene registered as "MWeaponRig".
        Engine.RegisterScene("MWeaponRig", Rig);
    }

    static void Make(GameObject go, Spec s)
    {
        Transform root = go.transform;
        WeaponBase w = s.Kind == Kind.Shotgun ? go.AddComponent<Shotgun>()
            : s.Kind == Kind.Revolver ? go.AddComponent<Revolver>() : go.AddComponent<WeaponBase>();
        // Only the subclasses hold these extra clips; as yields null for a plain WeaponBase, so
        // the checks skip it.
        Shotgun shotgun = w as Shotgun;
        if (shotgun != null) shotgun.PulBullet = pulBullet;
        Revolver revolver = w as Revolver;
        if (revolver != null) revolver.TouchBulletClip = touchBullet;

        // The display name drops the underscore, e.g. "Machinegun_01" becomes "Machinegun 01"; the
        // save keys below keep the underscore form.
        w.WeaponName = s.Name.Replace('_', ' ');
        w.MoneyCost = s.Cost;
        w.IsAutomatic = s.Kind == Kind.Auto;
        // Cost / 20 is integer division, and every cost in Table is a multiple of 20: Gun_01 gives
        // 100, Rifle_02 gives 100 + 60 = 160, Revolver_01 gives 350.
        float coeff = 100 + s.Cost / 20;
        // Each stat saves under its own key, e.g. "Uzi_01_Damage" with base 15 and coefficient
        // 180.
        w.DamageValue = Value(s.Name + "_Damage", s.Damage, coeff);
        w.PrecisionValue = Value(s.Name + "_Precision", s.Precision, coeff);
        w.FireRateValue = Value(s.Name + "_FireRate", s.FireRate, coeff);
        w.AmmoValue = Value(s.Name + "_Ammo", s.Ammo, coeff);

        w.Source = go.AddComponent<AudioSource>();
        w.ShootSound = shoot;
        w.AddingSound = silenced;
        w.ClipOut = clipOut;
        w.ClipIn = clipIn;
        w.BoltPull = boltPull;
        w.ShellPrefab = shell;
        w.FlashEffect = flash;
        w.Point = Build.Obj("Point", root, 0, 0.02f, 0.02f).transform;
        // The muzzle sits at 70% of the body length, e.g. z = 0.35 for a rifle of length 0.5.
        w.FlashPoint = Build.Obj("FlashPoint", root, 0, 0.03f, 0.7f * s.Length).transform;

        // the slide (the hammer of the revolver): pulled back to negative distances
        GateSimulator gate = s.Kind == Kind.Revolver
            ? Handle<GateSimulator>("Hammer", root, new Vector3(0, 0.03f, -0.03f), new Vector3(0.015f, 0.02f, 0.04f), Vector3.forward, -0.02f, 0)
            : Handle<GateSimulator>("Slide", root, new Vector3(0, 0.03f, 0.03f), new Vector3(0.025f, 0.02f, 0.1f), Vector3.forward, -0.05f, 0);
        gate.IsRevolver = s.Kind == Kind.Revolver;

        // the magazine (cylinder, shell tube): dragged down past half its way it starts the reload
        ClipSimulation clip = s.Kind == Kind.Revolver
            ? Handle<ClipSimulation>("Clip", root, new Vector3(0, 0.01f, 0.03f), new Vector3(0.03f, 0.03f, 0.035f), Vector3.up, -0.06f, 0)
            : Handle<ClipSimulation>("Clip", root, new Vector3(0, -0.06f, 0), new Vector3(0.02f, 0.08f, 0.03f), Vector3.up, -0.1f, 0);
        clip.PatronPrefab = patron;
        // The anchor sits 3.5 cm up inside a magazine, and at the centre of the revolver's
        // cylinder.
        clip.Anchor = Build.Obj("Anchor", clip.transform, 0, s.Kind == Kind.Revolver ? 0 : 0.035f, 0).transform;
        clip.AnchorDelta = 0.0005f;
        clip.AmmoDelta = -0.0005f;
        if (s.Kind == Kind.Revolver)
        {
            // Six chambers 60 degrees apart on a 1 cm circle around the cylinder's axis, e.g. i =
            // 1 gives a = π/3 and the point (0.005, 0.0087, 0).
            clip.BulletPoints = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                float a = i * Mathf.PI / 3;
                clip.BulletPoints[i] = Build.Obj("Chamber" + (i + 1), clip.transform, 0.01f * Mathf.Cos(a), 0.01f * Mathf.Sin(a), 0).transform;
            }
        }
        w.Clip = clip;

        // the safety: automatics [auto, semi, safety], the others [fire, safety]
        bool auto = s.Kind == Kind.Auto;
        // Safety is always the last entry, which the loop below relies on.
        string[] states = auto ? new[] { "Auto", "Semi", "Safety" } : new[] { "Fire", "Safety" };
        // The lever slides up to 1 cm either way along up.
        FuseSimulator fuse = Handle<FuseSimulator>("Fuse", root, new Vector3(0, 0, -0.07f), new Vector3(0.015f, 0.01f, 0.01f), Vector3.up, -0.01f, 0.01f);
        fuse.Treshold = 0.005f;
        fuse.States = new FuseSimulator.FuseSwitchState[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            FuseSimulator.FuseSwitchState state = new FuseSimulator.FuseSwitchState();
            // State points step down 6 mm each: Auto 0.006, Semi 0, Safety -0.006; for the others
            // Fire 0.006 and Safety 0.
            state.Point = Build.Obj("Fuse" + states[i], root, 0, 0.006f - 0.006f * i, -0.07f).transform;
            // Only the last state, Safety, gets IsCanUse false.
            state.IsCanUse = i < states.Length - 1;
            // Only the first state of an automatic is automatic, so Semi is the single-shot mode.
            state.IsAutomatic = auto && i == 0;
            fuse.States[i] = state;
        }
        w.Fuse = fuse;

        // The trigger travels up to 1 cm backwards.
        Handle<ShootSimulator>("Trigger", root, new Vector3(0, -0.02f, -0.03f), new Vector3(0.015f, 0.03f, 0.02f), Vector3.back, 0, 0.01f);

        foreach (EWeaponParts type in s.Parts)
        {
            // Each listed part is built inactive; a row with no parts adds nothing.
            w.WeaponParts.Add(Part(type, root, s.Length));
        }

        Animation animation = go.AddComponent<Animation>();
        // Event times sit 0.01 inside the clip's ends, e.g. a rifle's Shot of 0.08 puts ShootEvent
        // at 0.01 and GateMoveEnd at 0.07.
        Build.Clip(animation, "StartShoot", s.Shot, 0.01f, "ShootEvent", s.Shot - 0.01f, "GateMoveEnd");
        // GateRestore fires 0.01 before the end of EndShoot, whose length is Back.
        Build.Clip(animation, "EndShoot", s.Back, s.Back - 0.01f, "GateRestore");
        // BrokeGate is 0.1 long for every kind.
        Build.Clip(animation, "BrokeGate", 0.1f);
        if (s.Kind == Kind.Shotgun)
        {
            // Reload -> CheckBullets -> Bullet (one shell, CheckBullets) ... -> EndReload -> Gate chambers one
            Build.Clip(animation, "Reload", 0.2f, 0.15f, "CheckBullets");
            // One shell is added at 0.15 and CheckBullets runs again at 0.25, which drives the
            // loop described above.
            Build.Clip(animation, "Bullet", 0.3f, 0.15f, "AddBullet", 0.25f, "CheckBullets");
            Build.Clip(animation, "EndReload", 0.2f, 0.15f, "ReloadClipEnd");
            Build.Clip(animation, "Gate", 0.3f, 0.25f, "GateRestore");
        }
        else if (s.Kind == Kind.Revolver)
        {
            // DropBullets comes before ReloadClip, between the ClipOut and ClipIn sounds.
            Build.Clip(animation, "Reload", 0.8f, 0.05f, "PlaySound", "ClipOut", 0.15f, "DropBullets",
                0.45f, "ReloadClip", 0.55f, "PlaySound", "ClipIn", 0.75f, "ReloadClipEnd");
        }
        else
        {
            Build.Clip(animation, "Reload", 0.6f, 0.05f, "PlaySound", "ClipOut", 0.25f, "ReloadClip",
                0.35f, "PlaySound", "ClipIn", 0.55f, "ReloadClipEnd");
        }
    }

    /// <summary>
    /// Any type other than SILENCER and LASER becomes a buttstock.
    /// </summary>
    static WeaponBase.WeaponPart Part(EWeaponParts type, Transform root, float length)
    {
        SwitchSimulation handle;
        WeaponBase.WeaponPart part = new WeaponBase.WeaponPart();
        part.PartType = type;
        if (type == SILENCER)
        {
            // The silencer starts 5 cm past the muzzle, e.g. Gun_01 (length 0.2): muzzle at 0.14,
            // silencer at 0.19.
            handle = Handle<SwitchSimulation>("Silencer", root, new Vector3(0, 0.03f, 0.7f * length + 0.05f), new Vector3(0.03f, 0.03f, 0.1f), Vector3.forward, 0, 0.1f);
            part.PartName = "Silencer";
            part.Description = "Quiet shots";
            part.MoneyCost = 300;
        }
        else if (type == LASER)
        {
            // the collider lies behind the beam's origin, so the beam leaves it
            handle = Handle<SwitchSimulation>("Laser", root, new Vector3(0, -0.015f, 0.5f * length), new Vector3(0.02f, 0.02f, 0.04f), Vector3.forward, 0, 0.06f, new Vector3(0, 0, -0.025f));
            LazerController laser = handle.gameObject.AddComponent<LazerController>();
            // The laser's end point is 1 unit ahead along the laser's own z axis.
            laser.LazerPoint = Build.Obj("LazerPoint", handle.transform, 0, 0, 1);
            laser.DeltaScale = 10;
            part.PartName = "Laser";
            part.Description = "Laser pointer";
            part.MoneyCost = 500;
        }
        else
        {
            // The buttstock sits behind the body, e.g. Shotgun_01 (length 0.5) at z = -0.23.
            handle = Handle<SwitchSimulation>("Buttstock", root, new Vector3(0, 0, -0.3f * length - 0.08f), new Vector3(0.03f, 0.06f, 0.16f), Vector3.back, 0, 0.1f);
            part.PartName = "Buttstock";
            part.Description = "Steadier aim";
            part.MoneyCost = 400;
        }
        handle.Treshold = 0.01f;
        // The handle removes its own GameObject, the same object stored in part.Object.
        handle.RemoveObjectFromWeaponPart = handle.gameObject;
        // Parts start hidden.
        handle.gameObject.SetActive(false);
        part.Object = handle.gameObject;
        return part;
    }

    // a handling part: a collider on the WeaponPart layer, moved along its local axis between min and max
    static T Handle<T>(string name, Transform parent, Vector3 position, Vector3 size, Vector3 axis, float min, float max,
        Vector3 center = default(Vector3)) where T : UsingWeaponPart
    {
        GameObject go = Build.Obj(name, parent, position.x, position.y, position.z);
        // Every handle shares the WeaponPart layer.
        go.layer = LayerMask.NameToLayer("WeaponPart");
        // center moves the box off the handle's pivot, as the laser uses.
        Build.Box(go, size, center);
        T part = go.AddComponent<T>();
        part.Axis = axis;
        part.MinDistance = min;
        part.MaxDistance = max;
        return part;
    }

    /// <summary>
    /// Wraps one stat with its save key, base value and cost coefficient.
    /// </summary>
    static ValueBase Value(string key, float baseValue, float costCoeff)
    {
        ValueBase v = new ValueBase();
        v.SaveKey = key;
        v.BaseValue = baseValue;
        v.CostCoeff = costCoeff;
        return v;
    }

    // The M-weapon seen from the side (barrel to the right); the camera's distance makes 1 m = 1000 screen pixels.
    // Trigger at the screen centre (640, 360), slide at (640, 460): drag it left 80 px to pull it back.
    static void Rig()
    {
        // With Unity's default 60-degree vertical field of view, 0.36 / tan 30° ≈ 0.624 m away
        // shows 0.72 m of height, so a 720-pixel screen gives the 1000 px per metre above.
        Camera camera = Build.Add<Camera>("Main Camera", null, 0, 0, -0.36f / Mathf.Tan(30 * Mathf.Deg2Rad));
        camera.gameObject.tag = "MainCamera";

        MWeaponBase weapon = Build.Add<MWeaponBase>("MWeapon");
        Transform root = weapon.transform;
        weapon.IsAutomatic = true;
        // The rig's stats save under the bare keys "_Ammo" and "_FireRate".
        weapon.AmmoValue = Value("_Ammo", 5, 100);
        weapon.FireRate = Value("_FireRate", 10, 100);
        weapon.ShootTimeEvent = 0.3f;
        weapon.ReloadClipTimeEvent = 0.1f;
        weapon.FlashPrefab = flash;
        // The muzzle is 25 cm right of the trigger and 10 cm up.
        weapon.FlashPoint = Build.Obj("FlashPoint", root, 0.25f, 0.1f, 0).transform;
        weapon.BulletPoint = Build.Obj("BulletPoint", root, 0.05f, 0.1f, 0).transform;
        weapon.Clip = new MWeaponClip();
        weapon.Clip.BulletPrefab = bullet;
        weapon.Clip.ActiveBullet = Build.Obj("Bullet", weapon.BulletPoint);   // the round in the chamber
        Transform magazine = Build.Obj("Magazine", root, 0, -0.1f, 0).transform;
        weapon.Clip.BulletPoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Three slots 1.5 cm apart, at y 0.03, 0.015 and 0 in the magazine, i.e. -0.07 to -0.1
            // on the weapon.
            weapon.Clip.BulletPoints[i] = Build.Obj("BulletPoint" + (i + 1), magazine, 0, 0.03f - 0.015f * i, 0).transform;
        }

        // NormalShoot plays at speed 1 / ShootTime: one unit of length is one shot
        Animation animation = weapon.gameObject.AddComponent<Animation>();
        Build.Clip(animation, "NormalShoot", 1);
        Build.Clip(animation, "Gate", 0.2f, 0.05f, "PlaySound", "Gate", 0.15f, "SetBullet");
        Build.Clip(animation, "BrokeGate", 0.1f);
        Build.Clip(animation, "Reload", 0.5f, 0.03f, "PlaySound", "ClipOut", 0.13f, "PlaySound", "ClipIn");

        // The trigger sits at the root's origin, which the camera centres.
        GameObject trigger = Build.Obj("Trigger", root);
        trigger.layer = LayerMask.NameToLayer("WeaponPart");
        Build.Box(trigger, new Vector3(0.04f, 0.04f, 0.04f));
        MClickEvent click = trigger.AddComponent<MClickEvent>();
        // EventDelegate looks these methods up on weapon by name when it runs.
        click.OnPress = new EventDelegate(weapon, "StartShooting");
        click.OnRelease = new EventDelegate(weapon, "StopShooting");

        GameObject slide = Build.Obj("Slide", root, 0, 0.1f, 0);
        slide.layer = LayerMask.NameToLayer("WeaponPart");
        Build.Box(slide, new Vector3(0.3f, 0.04f, 0.04f));
        MMoveEvent move = slide.AddComponent<MMoveEvent>();
        move.Axis = Vector3.right;
        // The slide moves between -0.08 and 0 along x; its ends call StartReloading and CheckGate.
        move.NegativeClampDistance = -0.08f;
        move.DistanceToNegativeEvent = 0.02f;
        move.PositiveClampDistance = 0;
        move.DistanceToPositiveEvent = 0.02f;
        move.NegativeEvent = new EventDelegate(weapon, "StartReloading");
        move.PositiveEvent = new EventDelegate(weapon, "CheckGate");

        // MEventController raycasts mouse presses onto MEvent components; without it the trigger
        // and slide get no input.
        Build.Add<MEventController>("MEventController");
    }

    // a muzzle flash or an ejected shell goes after a while
    class Lifetime : MonoBehaviour
    {
        /// <summary>
        /// Read in Start, so the value set right after AddComponent is the one used.
        /// </summary>
        public float Seconds;

        void Start()
        {
            Destroy(gameObject, Seconds);
        }
    }
}

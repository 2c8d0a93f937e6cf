// Headless player: starts the game like Unity does, runs its frames and takes typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The prefs file defaults to the working directory, the server data to the executable's
        // directory.
        string prefs = "player.prefs", server = Path.Combine(AppContext.BaseDirectory, "server.json"), script = null;
        for (int i = 0; i < args.Length; i++)
        {
            // A flag with no following argument falls through to the last branch and is taken as
            // the script path; among several other arguments the last one wins.
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
            else script = args[i];
        }
        Game.Boot(Path.GetFullPath(prefs), server);
        // With no script the player reads commands from standard input until it ends.
        TextReader input = script != null ? new StreamReader(script) : Console.In;
        for (string line; (line = input.ReadLine()) != null; )
        {
            Game.Execute(line, Console.Out);
        }
        Engine.Quit();
    }
}

public static class Game
{
    /// <summary>
    /// registered keeps scene registration to once per process even if Boot runs again; statics
    /// holds the snapshot FreshStatics restores.
    /// </summary>
    static bool registered;
    static List<KeyValuePair<FieldInfo, object>> statics;

    public static void Boot(string prefsPath, string serverPath)
    {
        // Invariant culture makes number parsing and printing the same on every machine, so "0.5"
        // always reads as one half.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // Runs before any game code of this boot: the first call records the starting values,
        // later calls put them back.
        FreshStatics();
        // A fixed seed makes each boot draw the same random sequence.
        UnityEngine.Random.seed = 1;
        if (!registered)
        {
            registered = true;
            Engine.RegisterScene("Main", MainScene.Build);
            LocationScene.Register();
            Weapons.Register();
            Engine.RegisterScene("Loader", () => Build.Add<Loader>("Loader"));
        }
        PlayerPrefs.Path = prefsPath;
        // A null or missing server file gives no server data, and both server steps below are
        // skipped.
        JsonData server = serverPath != null && File.Exists(serverPath) ? JsonMapper.ToObject(File.ReadAllText(serverPath)) : null;
        if (server != null)
        {
            PlayerData.ServerWeaponData = Rows(server["weapons"]);
            PlayerData.ApplyMaximumWeaponStates();
        }
        Engine.LoadScene("Loader");
        // One frame of the Loader scene runs before the level data is handed to
        // WeaponController.Instance.
        Engine.Step();
        if (server != null)
        {
            WeaponController.Instance.DoSomethingWithTheData(Rows(server["levels"]));
        }
        MoPub.CreateBanner();
        Engine.Step();
    }

    static JsonData[] Rows(JsonData list)
    {
        return Enumerable.Range(0, list.Count).Select(i => list[i]).ToArray();
    }

    // a new start: the game's static fields get back the values they had before the first start
    static void FreshStatics()
    {
        if (statics == null)
        {
            statics = new List<KeyValuePair<FieldInfo, object>>();
            // Open generic types are skipped because their static fields cannot be read; closed
            // generic base types are added because their statics belong to that closed type, and
            // Distinct drops types listed twice.
            IEnumerable<Type> types = typeof(PlayerData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters);
            foreach (Type t in types.Concat(types.Select(t => t.BaseType).Where(b => b != null && b.IsConstructedGenericType)).Distinct())
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Constants and readonly fields cannot be set again, so they are not recorded.
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        object v = f.GetValue(null);
                        // Lists other than arrays are copied into an ArrayList so later changes to
                        // the live list leave the snapshot as it was; every other value, arrays
                        // included, is stored as the field held it.
                        statics.Add(new KeyValuePair<FieldInfo, object>(f, v is IList && !(v is Array) ? new ArrayList((IList)v) : v));
                    }
                }
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> s in statics)
        {
            if (s.Value is ArrayList)
            {
                // A list is refilled in place rather than replaced, so other references to the
                // same list see the restored items.
                IList list = (IList)s.Key.GetValue(null);
                list.Clear();
                foreach (object item in (ArrayList)s.Value) list.Add(item);
            }
            else
            {
                s.Key.SetValue(null, s.Value);
            }
        }
    }

    public static void Execute(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        int space = line.IndexOf(' ');
        // The command is the first word. head and last split the rest at its last space: "slide UI
        // Root/Options/Sensivity 0.5" gives head "UI Root/Options/Sensivity" and last "0.5", so
        // paths may contain spaces; with no space both equal the rest.
        string command = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string last = rest.Contains(' ') ? rest.Substring(rest.LastIndexOf(' ') + 1) : rest;
        string head = rest.Contains(' ') ? rest.Substring(0, rest.LastIndexOf(' ')).Trim() : rest;
        try
        {
            switch (command)
            {
                case "click": Notify(rest, "OnClick", null, output); break;
                // The mouse button state is set before the press message so handlers reading Input
                // see it held; release clears it first in the same way.
                case "press": Input.SetMouseButton(0, true); Notify(rest, "OnPress", true, output); break;
                case "release": Input.SetMouseButton(0, false); Notify(rest, "OnPress", false, output); break;
                case "mouse": Input.SetMousePosition(new Vector3(Number(head), Number(last), 0)); Engine.Step(); break;
                case "slide":
                    GameObject slider = Find(head);
                    if (slider == null) output.WriteLine("no object " + head);
                    else { slider.GetComponent<UISlider>().value = Number(last); Engine.Step(); }
                    break;
                // Key names are matched ignoring case, so "key escape" gives KeyCode.Escape.
                case "key": Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Engine.Step(); break;
                case "wait": Engine.Run(Number(rest)); break;
                case "screen": Screen(output); break;
                case "inspect": Inspect(rest, output); break;
                case "menu": Menu(rest, output); break;
                case "load": Engine.LoadScene(rest); break;
                default: output.WriteLine("unknown command " + command); break;
            }
        }
        catch (Exception e)
        {
            // Exceptions from reflected calls arrive wrapped in TargetInvocationException; the
            // inner one is reported instead.
            e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            output.WriteLine("error " + e.GetType().Name + ": " + e.Message);
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // the object at a path from its root, inactive ones too; "Name[2]" is the second of that name
    public static GameObject Find(string path)
    {
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            // The first segment searches the scene roots, skipping destroyed ones; each later
            // segment searches the children of the object found so far, inactive ones included.
            IEnumerable<Transform> all = found == null ? Engine.Roots.Where(r => r != null).Select(r => r.transform) : found.Cast<Transform>();
            string name = part;
            int n = 1, open = part.LastIndexOf('[');
            // "Place[2]" gives name "Place" and n 2; open > 0 keeps a name that starts with '['
            // whole. If the brackets hold no number, TryParse sets n to 0, Skip(-1) skips nothing
            // and the whole part is looked up as a name.
            if (part.EndsWith("]") && open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n)) name = part.Substring(0, open);
            found = all.Where(t => t.name == name).Skip(n - 1).FirstOrDefault();
            if (found == null) return null;
        }
        return found.gameObject;
    }

    static string PathName(Transform t, IEnumerable<Transform> siblings)
    {
        // n counts earlier siblings with the same name plus one, matching Find's syntax: the third
        // "Button" becomes "Button[3]", the first stays "Button".
        int n = siblings.TakeWhile(s => s != t).Count(s => s.name == t.name) + 1;
        return n > 1 ? t.name + "[" + n + "]" : t.name;
    }

    static void Notify(string path, string message, object argument, TextWriter output)
    {
        GameObject go = Find(path);
        if (go == null) { output.WriteLine("no object " + path); return; }
        // An inactive object is still sent the message, but the output warns about it.
        if (!go.activeInHierarchy) output.WriteLine("inactive " + path);
        UICamera.Notify(go, message, argument);
        // A frame runs after every input so its effects show in the next screen or inspect.
        Engine.Step();
    }

    static void Screen(TextWriter output)
    {
        output.WriteLine("scene " + Application.loadedLevelName);
        // The root array doubles as the sibling list, so roots with equal names get indices as
        // children do.
        Transform[] roots = Engine.Roots.Where(r => r != null).Select(r => r.transform).ToArray();
        foreach (Transform root in roots)
        {
            Screen(root, PathName(root, roots), output);
        }
        foreach (string sound in AudioSource.Sounding)
        {
            output.WriteLine("sound " + sound);
        }
        if (MoPub.HasAd)
        {
            output.WriteLine("banner " + MoPub.BannerX + "," + MoPub.BannerY + (MoPub.IsHidden ? " hidden" : " shown"));
        }
    }

    static void Screen(Transform t, string path, TextWriter output)
    {
        // Checked at every level of the recursion, so an inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        foreach (UIWidget w in t.GetComponents<UIWidget>())
        {
            // Disabled widgets and those fully transparent after their panels' alpha are skipped;
            // empty text and empty sprite names print nothing.
            if (!w.enabled || Alpha(w) <= 0) continue;
            // Newlines are escaped so each label stays on one output line.
            if (w is UILabel && ((UILabel)w).text != "") output.WriteLine("label " + path + ": " + ((UILabel)w).text.Replace("\n", "\\n"));
            if (w is UISprite && ((UISprite)w).spriteName != "") output.WriteLine("sprite " + path + ": " + ((UISprite)w).spriteName);
        }
        Transform[] children = t.Cast<Transform>().ToArray();
        foreach (Transform child in children)
        {
            Screen(child, path + "/" + PathName(child, children), output);
        }
    }

    static float Alpha(UIWidget w)
    {
        float alpha = w.alpha;
        // Multiplies in the alpha of each enabled UIPanel on the widget's object and its
        // ancestors: a 0.5 widget under a 0.5 panel gives 0.25.
        for (Transform t = w.transform; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null && panel.enabled) alpha *= panel.alpha;
        }
        return alpha;
    }

    static void Inspect(string path, TextWriter output)
    {
        GameObject go = Find(path);
        if (go == null) { output.WriteLine("no object " + path); return; }
        Transform t = go.transform;
        // "(parent inactive)" marks an object that is itself active but hidden by an inactive
        // ancestor.
        output.WriteLine(path + ": active=" + go.activeSelf + (go.activeSelf && !go.activeInHierarchy ? " (parent inactive)" : "")
            + " position=" + Value(t.position, 0) + " rotation=" + Value(t.eulerAngles, 0) + " scale=" + Value(t.localScale, 0) + " children=" + Value(t.Cast<Transform>().ToArray(), 0));
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            string members = Members(c, 0);
            output.WriteLine("  " + c.GetType().Name + ":" + (c is Behaviour ? " enabled=" + ((Behaviour)c).enabled : "") + (members != "" ? " " + members : ""));
        }
    }

    static readonly Type[] engineBases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(UnityEngine.Object), typeof(object) };

    static string Members(object o, int depth)
    {
        List<string> parts = new List<string>();
        // Walks from the most derived type up to the first engine base type; DeclaredOnly reads
        // each class's own public members once, so engine-defined members are not listed.
        for (Type t = o.GetType(); !engineBases.Contains(t); t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            // Indexed properties are left out, since they cannot be read without arguments.
            foreach (MemberInfo m in t.GetFields(flags).Cast<MemberInfo>().Concat(t.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0)))
            {
                string value;
                // A member whose getter throws is skipped instead of stopping the whole listing.
                try { value = Value(m is FieldInfo ? ((FieldInfo)m).GetValue(o) : ((PropertyInfo)m).GetValue(o), depth); }
                catch (Exception) { continue; }
                // Members whose value Value cannot show are left out, and a name already taken by
                // a derived class keeps the derived class's value.
                if (value != null && !parts.Any(p => p.StartsWith(m.Name + "="))) parts.Add(m.Name + "=" + value);
            }
        }
        return string.Join(" ", parts);
    }

    static string F(float f)
    {
        // Rounds to four places and turns negative zero into zero: 1.23456 prints "1.2346" and
        // -0.00001 prints "0", not "-0".
        f = (float)Math.Round(f, 4);
        return (f == 0 ? 0 : f).ToString("0.####", CultureInfo.InvariantCulture);
    }

    // simple values as text; null for what inspect leaves out
    static string Value(object v, int depth)
    {
        // Unity objects are tested first because a destroyed one compares equal to null through
        // Unity's == and prints "null"; a live one prints its name.
        if (v is UnityEngine.Object) return (UnityEngine.Object)v == null ? "null" : ((UnityEngine.Object)v).name;
        if (v == null) return "null";
        if (v is string) return "\"" + v + "\"";
        if (v is float) return F((float)v);
        if (v is double) return F((float)(double)v);
        if (v is bool || v is Enum || v.GetType().IsPrimitive) return Convert.ToString(v, CultureInfo.InvariantCulture);
        if (v is Vector3) { Vector3 a = (Vector3)v; return "(" + F(a.x) + "," + F(a.y) + "," + F(a.z) + ")"; }
        if (v is Vector2) { Vector2 a = (Vector2)v; return "(" + F(a.x) + "," + F(a.y) + ")"; }
        if (v is Quaternion) return Value(((Quaternion)v).eulerAngles, depth);
        if (v is Color) { Color c = (Color)v; return "(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")"; }
        if (v is ICollection)
        {
            // Items Value cannot show are printed by type name; the list prints as its count then
            // items, e.g. "[2: 1, 2]" or "[0]".
            string[] items = ((ICollection)v).Cast<object>().Select(x => Value(x, depth + 1) ?? x.GetType().Name).ToArray();
            return "[" + items.Length + (items.Length > 0 ? ": " + string.Join(", ", items) : "") + "]";
        }
        // Serializable classes and structs are expanded into their members, up to two levels deep,
        // so nested data cannot recurse without end.
        if (depth < 2 && v.GetType().IsDefined(typeof(SerializableAttribute), false)) return "{" + Members(v, depth + 1) + "}";
        return null;
    }

    static void Menu(string rest, TextWriter output)
    {
        // Tries the longest prefix first and moves back one space at a time: "UI Root/Options
        // Reset All" tries the whole line, then "UI Root/Options Reset", then "UI Root/Options"
        // with label "Reset All"; the loop ends when no earlier space remains.
        for (int i = rest.Length; i > 0; i = rest.LastIndexOf(' ', i - 1))
        {
            GameObject go = Find(rest.Substring(0, i));
            if (go == null) continue;
            // The label is everything after the object path, empty when the whole line names an
            // object.
            string label = rest.Substring(i).Trim();
            foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
            {
                // Non-public methods are included, so private context menu items can be run too.
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    ContextMenu menu = m.GetCustomAttribute<ContextMenu>();
                    if (menu != null && menu.menuItem == label) { m.Invoke(c, null); return; }
                }
            }
            // The search stops at the first prefix that names an object, even when none of its
            // components has the item; shorter prefixes are not tried.
            output.WriteLine("no menu " + label + " on " + rest.Substring(0, i));
            return;
        }
        output.WriteLine("no object " + rest);
    }
}

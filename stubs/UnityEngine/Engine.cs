// Stand-in for the Unity player loop (Unity engine): scenes, prefab assets, the frame loop and the scripts' lifecycle, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FixedStep = 0.02f;

        // Live scene GameObjects and Components in creation order (destroyed ones are dropped at the end of the frame).
        internal static readonly List<Object> live = new List<Object>();
        internal static readonly List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
        internal static bool buildingAsset;
        internal static double now;
        internal static int frame;

        private const double Epsilon = 1e-6;
        private static bool deferring;
        private static string pendingLoad;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        public static void Reset()
        {
            foreach (Object o in live)
            {
                o.destroyed = true;
            }
            live.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingLoad = null;
            deferring = false;
            buildingAsset = false;
            now = 0;
            frame = 0;
            Input.Clear();
            Application.loadedLevelName = "";
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources.RemoveAll(r => r.Key == path);
            resources.Add(new KeyValuePair<string, Object>(path, asset));
        }

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try
            {
                GameObject go = new GameObject(name);
                build(go);
                // A prefab asset comes out of the serializer too.
                foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    Serializer.Fill(mb);
                }
                return go;
            }
            finally
            {
                buildingAsset = was;
            }
        }

        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in Roots)
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
            live.RemoveAll(o => o.destroyed);
            Application.loadedLevelName = name;
            int start = live.Count;
            deferring = true;
            try
            {
                build();
            }
            finally
            {
                deferring = false;
            }
            // A loaded scene comes out of the serializer: its scripts' kept fields are never null.
            List<Object> built = live.GetRange(start, live.Count - start);
            foreach (Object o in built)
            {
                if (o is MonoBehaviour && !o.destroyed)
                {
                    Serializer.Fill(o);
                }
            }
            foreach (Object o in built)
            {
                Component c = o as Component;
                if (c != null && !c.destroyed && c.go.activeInHierarchy)
                {
                    Wake(c);
                }
            }
        }

        /// <summary>
        /// A frame here always lasts FixedStep seconds, and the engine never calls FixedUpdate or
        /// runs any physics step, unlike Unity, where frames vary in length and physics runs on its
        /// own fixed clock.
        /// </summary>
        public static void Step()
        {
            frame++;
            now += FixedStep;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            List<Animation> animations = new List<Animation>();
            foreach (Object o in live)
            {
                if (o is MonoBehaviour)
                {
                    scripts.Add((MonoBehaviour)o);
                }
                else if (o is Animation)
                {
                    animations.Add((Animation)o);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb.started && mb.awoken && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.update != null && mb.started && Runs(mb))
                {
                    Run(mb.update, mb, null);
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed)
                {
                    coroutines.Remove(co);
                }
                else if (!co.stopped && frame >= co.resumeFrame && now + Epsilon >= co.resumeAt)
                {
                    Advance(co);
                }
            }
            List<Invocation> due = invokes.FindAll(i => i.at <= now + Epsilon);
            invokes.RemoveAll(i => i.at <= now + Epsilon);
            foreach (Invocation i in due)
            {
                if (!i.owner.destroyed)
                {
                    MethodInfo m = Find(i.owner.GetType(), i.method)[0];
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    }
                    else
                    {
                        Run(m, i.owner, null);
                    }
                }
            }
            foreach (Animation a in animations)
            {
                if (Runs(a))
                {
                    a.Advance(FixedStep);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.lateUpdate != null && mb.started && Runs(mb))
                {
                    Run(mb.lateUpdate, mb, null);
                }
            }
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (now + Epsilon < end)
            {
                Step();
            }
        }

        // What Unity does when the game quits: OnApplicationQuit to every script, then the prefs are written.
        public static void Quit()
        {
            foreach (Object o in live.ToArray())
            {
                if (o is MonoBehaviour && !o.destroyed)
                {
                    Message((MonoBehaviour)o, "OnApplicationQuit", null);
                }
            }
            PlayerPrefs.Save();
        }

        public static List<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (Object o in live)
                {
                    GameObject go = o as GameObject;
                    if (go != null && !go.destroyed && go.transform.parent == null)
                    {
                        roots.Add(go);
                    }
                }
                return roots;
            }
        }

        internal static void LoadLevel(string name)
        {
            pendingLoad = name;
        }

        private static void EndOfFrame()
        {
            List<KeyValuePair<Object, double>> due;
            while ((due = destroys.FindAll(d => d.Value <= now + Epsilon)).Count > 0)
            {
                destroys.RemoveAll(d => d.Value <= now + Epsilon);
                foreach (KeyValuePair<Object, double> d in due)
                {
                    if (d.Key != null)
                    {
                        DestroyNow(d.Key);
                    }
                }
            }
            live.RemoveAll(o => o.destroyed);
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
            }
            Input.EndFrame();
        }

        private static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.enabledValue && b.go.activeInHierarchy;
        }

        internal static void Register(Object o)
        {
            if (!buildingAsset)
            {
                live.Add(o);
            }
            MonoBehaviour mb = o as MonoBehaviour;
            if (mb != null)
            {
                mb.update = Find(mb.GetType(), "Update")[0];
                mb.lateUpdate = Find(mb.GetType(), "LateUpdate")[0];
            }
        }

        // Lifecycle: Awake, then OnEnable, for components of objects that are (or become) active.
        internal static void Activate(GameObject go)
        {
            if (!deferring && !go.isAsset && go.activeInHierarchy)
            {
                WakeTree(go);
            }
        }

        internal static void Activate(Component c)
        {
            if (!deferring && !c.go.isAsset && c.go.activeInHierarchy)
            {
                Wake(c);
            }
        }

        private static void WakeTree(GameObject go)
        {
            if (go.destroyed || !go.activeSelfValue)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                WakeTree(child.go);
            }
        }

        private static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                {
                    Call(c, "Awake");
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && !b.enableCalled && Runs(b))
            {
                b.enableCalled = true;
                if (b is MonoBehaviour)
                {
                    Call(b, "OnEnable");
                }
            }
        }

        private static void Disable(Behaviour b)
        {
            if (b.enableCalled)
            {
                b.enableCalled = false;
                if (b is MonoBehaviour)
                {
                    Call(b, "OnDisable");
                }
                b.OnDeactivated();
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (deferring || go.isAsset)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    Disable(b);
                }
                if (c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (deferring || b.destroyed || b.go == null || b.go.isAsset)
            {
                return;
            }
            if (b.enabledValue)
            {
                Wake(b);
            }
            else
            {
                Disable(b);
            }
        }

        internal static void DestroyLater(Object o, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(o, now + t));
        }

        internal static void DestroyNow(Object o)
        {
            GameObject go = o as GameObject;
            Component c = o as Component;
            if ((go ?? c.go).isAsset && !buildingAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                return;
            }
            if (c != null)
            {
                DestroyComponents(new List<Component> { c });
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                return;
            }
            List<Component> all = new List<Component>();
            List<GameObject> objects = new List<GameObject>();
            Collect(go, objects, all);
            DestroyComponents(all);
            foreach (GameObject x in objects)
            {
                x.destroyed = true;
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.RemoveAll(x => ReferenceEquals(x, go.transform));
            }
        }

        private static void Collect(GameObject go, List<GameObject> objects, List<Component> all)
        {
            objects.Add(go);
            all.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.go, objects, all);
            }
        }

        private static void DestroyComponents(List<Component> all)
        {
            foreach (Component c in all)
            {
                if (c is Behaviour)
                {
                    Disable((Behaviour)c);
                }
            }
            foreach (Component c in all)
            {
                if (c is MonoBehaviour && c.awoken && !c.destroyed)
                {
                    Call(c, "OnDestroy");
                }
                c.destroyed = true;
            }
        }

        // Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = now + time });
        }

        // Coroutines
        internal static IEnumerator CallForRoutine(MonoBehaviour owner, string method, object value)
        {
            MethodInfo[] found = Find(owner.GetType(), method);
            MethodInfo m = value != null && found[1] != null ? found[1] : found[0] ?? found[1];
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + method + "' couldn't be started!");
                return null;
            }
            return Run(m, owner, m.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, name);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines.FindAll(x => x.owner == (object)owner && (name == null || x.name == name)))
            {
                co.stopped = true;
                coroutines.Remove(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.stopped)
            {
                coroutines.Remove(co);
                return;
            }
            // Only WaitForSeconds holds a coroutine beyond the next frame; any other yielded
            // value, a Coroutine included, resumes it one frame later, whereas Unity waits for a
            // yielded Coroutine to finish.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeFrame = frame + 1;
            co.resumeAt = wait != null ? now + wait.seconds : 0;
        }

        // Messages: methods of any visibility, most derived class first; [0] takes no parameter, [1] takes one.
        internal static MethodInfo[] Find(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            found = new MethodInfo[2];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && n <= 1 && !m.IsGenericMethodDefinition && found[n] == null)
                    {
                        found[n] = m;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static bool Message(Component target, string name, object value)
        {
            MethodInfo[] found = Find(target.GetType(), name);
            MethodInfo m = value != null && found[1] != null ? found[1] : found[0] ?? found[1];
            if (m == null)
            {
                return false;
            }
            Run(m, target, m.GetParameters().Length == 1 ? new object[] { value } : null);
            return true;
        }

        private static void Call(Component target, string name)
        {
            MethodInfo m = Find(target.GetType(), name)[0];
            if (m != null)
            {
                // Any lifecycle method called through here that returns an IEnumerator is started
                // as a coroutine, Awake and OnEnable included, while Unity runs Start this way but
                // not Awake or OnEnable.
                IEnumerator routine = Run(m, target, null) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine((MonoBehaviour)target, routine, name);
                }
            }
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        private static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": " + e.Message);
            }
            return null;
        }
    }
}

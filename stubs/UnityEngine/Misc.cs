// Stand-in for Unity's small engine services (Unity engine): time, screen, application, log, input, saved prefs, resources, light, rigidbody, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time moves only through Engine.Step, by FixedStep per frame, so deltaTime is the same every
    /// frame, unlike Unity, where it is the measured length of the last frame.
    /// </summary>
    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.now; }
        }

        public static float deltaTime
        {
            get { return Engine.FixedStep; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable values, not Unity's read-only properties that report the
        /// actual display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 320;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        Android = 11
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>
        /// This always reports a non-editor Android player, whatever the host runs on.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// Both draw calls do nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public TouchPhase phase { get; }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, S = 115
    }

    // Input as the host sets it: edges (button down/up, key down) are seen during the next frame only.
    public static class Input
    {
        private static Vector3 mouse;
        private static readonly bool[] held = new bool[3];
        private static readonly bool[] pressed = new bool[3];
        private static readonly bool[] released = new bool[3];
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return released[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>
        /// No touch is ever reported: touchCount is 0, and GetTouch returns an empty Touch for any
        /// index, whereas Unity reports the touches currently on the screen.
        /// </summary>
        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            return default(Touch);
        }

        public static void SetMousePosition(Vector3 p)
        {
            mouse = p;
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (held[button] != down)
            {
                held[button] = down;
                (down ? pressed : released)[button] = true;
            }
        }

        public static void SetKeyDown(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void EndFrame()
        {
            Array.Clear(pressed, 0, 3);
            Array.Clear(released, 0, 3);
            keys.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            Array.Clear(held, 0, 3);
            mouse = Vector3.zero;
        }
    }

    // One typed value per key, kept in the file at Path (read on first use, written by Save).
    public static class PlayerPrefs
    {
        private static string path;
        private static Dictionary<string, object> values;

        private class Stored
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        public static string Path
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (path != null && File.Exists(path))
                    {
                        Stored s = JsonSerializer.Deserialize<Stored>(File.ReadAllText(path));
                        foreach (KeyValuePair<string, int> p in s.ints)
                        {
                            values[p.Key] = p.Value;
                        }
                        foreach (KeyValuePair<string, float> p in s.floats)
                        {
                            values[p.Key] = p.Value;
                        }
                        foreach (KeyValuePair<string, string> p in s.strings)
                        {
                            values[p.Key] = p.Value;
                        }
                    }
                }
                return values;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            if (path == null)
            {
                return;
            }
            Stored s = new Stored();
            foreach (KeyValuePair<string, object> p in Values)
            {
                if (p.Value is int)
                {
                    s.ints[p.Key] = (int)p.Value;
                }
                else if (p.Value is float)
                {
                    s.floats[p.Key] = (float)p.Value;
                }
                else
                {
                    s.strings[p.Key] = (string)p.Value;
                }
            }
            File.WriteAllText(path, JsonSerializer.Serialize(s));
        }
    }

    // Assets registered by the host under their Resources path.
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (KeyValuePair<string, Object> r in Engine.resources)
            {
                if (r.Key == path && systemTypeInstance.IsInstanceOfType(r.Value))
                {
                    return r.Value;
                }
            }
            return null;
        }

        public static Object[] LoadAll(string path)
        {
            string folder = path.TrimEnd('/') + "/";
            List<Object> found = new List<Object>();
            foreach (KeyValuePair<string, Object> r in Engine.resources)
            {
                if (r.Key == path || r.Key.StartsWith(folder) || folder == "/")
                {
                    found.Add(r.Value);
                }
            }
            return found.ToArray();
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    // Keeps what it is given; nothing is simulated.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }

        /// <summary>
        /// Force and Acceleration leave the velocity unchanged, and Impulse adds the force to it as
        /// if the mass were 1; Unity divides an impulse by the mass and applies Force and
        /// Acceleration over the physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange)
            {
                velocity += force;
            }
        }

        /// <summary>
        /// All arguments are ignored, while Unity changes the body's angular velocity.
        /// </summary>
        public void AddTorque(float x, float y, float z, ForceMode mode)
        {
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string name)
        {
            menuItem = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly System.Collections.IEnumerator routine;
        internal readonly string name;
        internal int resumeFrame;
        internal double resumeAt;
        internal bool stopped;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope
    {
        Today = 0,
        Week = 1,
        AllTime = 2
    }
}

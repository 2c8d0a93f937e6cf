// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): parts of a GameObject, scripts with coroutines, Invoke and messages.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return go.GetComponents<T>();
        }

        public Animation animation
        {
            get { return go.animation; }
        }

        public AudioSource audio
        {
            get { return go.audio; }
        }

        // What a built-in component does once Instantiate has copied its fields from the original.
        internal virtual void AfterClone(Component original)
        {
        }

        internal virtual void OnDeactivated()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        internal bool enableCalled;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue != value)
                {
                    enabledValue = value;
                    Engine.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal MethodInfo update;
        internal MethodInfo lateUpdate;

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            IEnumerator routine = Engine.CallForRoutine(this, methodName, value);
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }
    }
}

// Stand-in for NGUI's EventDelegate (NGUI): a method of a target named in the scene, called with its parameters' values.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        object[] args = new object[parameters == null ? 0 : parameters.Length];
        for (int i = 0; i < args.Length; i++)
        {
            args[i] = parameters[i] == null ? null : parameters[i].value;
        }
        for (System.Type type = target.GetType(); type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(Flags))
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                {
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }
        Debug.LogError("EventDelegate: no method " + methodName + " with " + args.Length + " parameter(s) on " + target.GetType().Name);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    [System.Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;

        public Parameter()
        {
        }

        public Parameter(Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public object value
        {
            get
            {
                // An empty field gives null in this stub, whereas NGUI's Parameter then returns
                // obj itself.
                if (obj == null || string.IsNullOrEmpty(this.field))
                {
                    return null;
                }
                for (System.Type type = obj.GetType(); type != null; type = type.BaseType)
                {
                    // Here a field is tried before a property, and non-public members count; NGUI
                    // looks for a public property first.
                    FieldInfo fieldInfo = type.GetField(this.field, Flags);
                    if (fieldInfo != null)
                    {
                        return fieldInfo.GetValue(obj);
                    }
                    PropertyInfo property = type.GetProperty(this.field, Flags);
                    if (property != null)
                    {
                        return property.GetValue(obj, null);
                    }
                }
                return null;
            }
        }
    }
}

// Scene-building helpers of the headless player: what the Unity editor's scene and prefab files hold, made in code.
using System.Collections.Generic;
using UnityEngine;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false the object keeps its local coordinates, so x, y and z
            // below are always relative to the parent.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        // Taking the parent's layer means every widget built under a UI root stays on that root's
        // layer, provided the root's layer is set before its children are made; objects with no
        // parent get layer 0.
        go.layer = parent != null ? parent.gameObject.layer : 0;
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        UILabel label = Add<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(string name, Transform parent, string sprite = "", float x = 0, float y = 0)
    {
        UISprite s = Add<UISprite>(name, parent, x, y);
        s.spriteName = sprite;
        // Every sprite starts at 100 by 100; callers that need another size set width and height
        // after this returns.
        s.width = 100;
        s.height = 100;
        return s;
    }

    public static EventDelegate Call(MonoBehaviour target, string method)
    {
        return new EventDelegate(target, method);
    }

    public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, float x = 0, float y = 0)
    {
        // The object's name doubles as its sprite name and as the button's normal sprite, so
        // "Reload" shows the sprite "reload" only if the names match exactly.
        UISprite s = Sprite(name, parent, name, x, y);
        UIButton button = s.gameObject.AddComponent<UIButton>();
        button.normalSprite = name;
        // With a null target onClick stays empty, which lets a caller attach its own delegate
        // after the button exists.
        if (target != null)
        {
            button.onClick.Add(Call(target, method));
        }
        return button;
    }

    public static UIEventTrigger PressArea(string name, Transform parent, MonoBehaviour target, string onPress, string onRelease)
    {
        // Each null callback name is skipped, so a press area can react to press only, release
        // only, or both.
        UIEventTrigger trigger = Sprite(name, parent, name).gameObject.AddComponent<UIEventTrigger>();
        if (onPress != null)
        {
            trigger.onPress.Add(Call(target, onPress));
        }
        if (onRelease != null)
        {
            trigger.onRelease.Add(Call(target, onRelease));
        }
        return trigger;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3))
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        return box;
    }

    public static AudioClip Sound(string name, float seconds = 0.5f)
    {
        // Sample count is seconds times 44100, truncated: the default 0.5 s gives 22050 mono
        // samples at 44100 Hz, not streamed.
        AudioClip clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        clip.name = name;
        return clip;
    }

    // events: time, function name[, string parameter], repeated
    public static AnimationClip Clip(Animation animation, string name, float length, params object[] events)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        // The index advances inside the body: a time, a function name, then a string parameter
        // only when the next item is a string, which cannot be confused with the next event's
        // time. For example (0.5f, "Fire", 1, "Play", "shot") gives two events, the second at 1 s
        // with parameter "shot".
        for (int i = 0; i < events.Length; )
        {
            AnimationEvent e = new AnimationEvent();
            // Convert.ToSingle accepts ints and doubles as well as floats, so times can be written
            // as plain literals.
            e.time = System.Convert.ToSingle(events[i++]);
            e.functionName = (string)events[i++];
            if (i < events.Length && events[i] is string)
            {
                e.stringParameter = (string)events[i++];
            }
            clip.AddEvent(e);
        }
        animation.AddClip(clip, name);
        return clip;
    }

    public static List<T> List<T>(params T[] items)
    {
        return new List<T>(items);
    }
}

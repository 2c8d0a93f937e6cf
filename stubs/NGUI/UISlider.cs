// Stand-in for NGUI's UISlider (NGUI): a value from 0 to 1, running onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public static UISlider current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue != v)
            {
                mValue = v;
                UISlider previous = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = previous;
            }
        }
    }
}

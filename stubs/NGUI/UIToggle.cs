// Stand-in for NGUI's UIToggle (NGUI): a checkbox flipped by clicks, running onChange when its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive != value)
            {
                mIsActive = value;
                UIToggle previous = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = previous;
            }
        }
    }

    public void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}

/*
 * Forwards press and release to two EventDelegates and ignores the press point.
 */
using UnityEngine;

public class MClickEvent : MEvent 
{
    public EventDelegate OnPress;
    public EventDelegate OnRelease;

    public override void Press(Vector3 _point)
    {
        OnPress.Execute();
    }

    public override void Release()
    {
        OnRelease.Execute();
    }
}

/*
 * A drag part that stays where it is released, snapping to whichever end of its range is nearer
 * instead of returning to its start pose.
 */
using UnityEngine;

public class DragSimulator : UsingWeaponPart
{
    public override void OnReset()
    {
        // set position by distance
        if (Distance - MinDistance < (MaxDistance - MinDistance) * 0.5f)
        {
            transform.position = InitPosition + transform.TransformDirection(Axis) * MinDistance;
            LastProjection = transform.position - InitPosition;
        }
        else
        {
            transform.position = InitPosition + transform.TransformDirection(Axis) * MaxDistance;
            LastProjection = Vector3.zero;
        }

        IsUsed = IsFocused = false;

    }

    /// <summary>
    /// Unlike the base OnClick, the projections are kept, so a new drag continues from the snapped
    /// end.
    /// </summary>
    public override void OnClick()
    {
        IsUsed = true;
        IsFocused = false;
    }
}

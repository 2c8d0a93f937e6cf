// Stand-in for NGUI's TweenRotation (NGUI): tweens the local euler angles of its object.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localEulerAngles = Vector3.Lerp(from, to, factor);
    }
}

/*
 * Safety selector that steps through a fixed array of states. It records the drag distance without
 * moving, then on release picks a new state, pushes that state's IsCanUse and IsAutomatic flags to
 * the WeaponBase singleton and snaps to the state's point.
 */
using UnityEngine;

public class FuseSimulator : UsingWeaponPart
{

    [System.Serializable]
    public class FuseSwitchState
    {
        public Transform Point;
        public bool IsCanUse;
        public bool IsAutomatic;
    }
    
    public FuseSwitchState[] States;
    public int ActiveState;
    public float Treshold;

    public override void Start()
    {
        base.Start();

        ActiveState = 0;
        ApplyState();
    }
    
    /// <summary>
    /// Returning false keeps the base Update from moving the part; only Distance is kept, for
    /// OnReset.
    /// </summary>
    public override bool OnMove(float _distance)
    {
        Distance = _distance;
        return false;
    }

    public override void OnReset()
    {
        base.OnReset();
        
        // A drag past -Treshold steps forward and a drag past +Treshold steps back, both clamped
        // at the ends. A click within the threshold cycles instead, so with 3 states index 2 wraps
        // to 0.
        if (Distance + Treshold < 0)
        {
            if (ActiveState < States.Length - 1)
            {
                ActiveState++;
            }
        }
        else
        if (Distance - Treshold > 0)
        {
            if (ActiveState >= 1)
            {
                ActiveState--;
            }
        }
        else
        {
            ActiveState++;
            if (ActiveState >= States.Length)
            {
                ActiveState = 0;
            }
        }
        
        ApplyState();
    }

    public void ApplyState()
    {
        WeaponBase.Instance.IsCanUse = States[ActiveState].IsCanUse;
        WeaponBase.Instance.IsAutomatic = States[ActiveState].IsAutomatic;

        // This runs after base.OnReset, so the state's point overrides the reset start pose.
        transform.position = States[ActiveState].Point.position;
        transform.eulerAngles = States[ActiveState].Point.eulerAngles;
    }
}

/*
 * Trigger: clicking starts the weapon firing, and releasing stops it before the part returns to
 * its start pose.
 */
using UnityEngine;

public class ShootSimulator : UsingWeaponPart
{
    public override void OnClick ()
    {
        WeaponBase.Instance.StartShoot ();
        base.OnClick ();
    }

    public override void OnReset()
    {
        WeaponBase.Instance.StopShoot();
        base.OnReset();
    }

}

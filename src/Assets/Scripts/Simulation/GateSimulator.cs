/*
 * Bolt or slide handle. Pulling it to its minimum ejects the chambered round and plays the bolt
 * sound, and letting it reach the maximum chambers the next round. IsUsingPatron makes the two
 * ends alternate, so each acts once per cycle even though the base Update calls the end handlers
 * on every clamped frame. On release it either chambers from a non-empty clip or, when let go in
 * the lower half with an empty clip, holds the gate open through IsGateBroked and the BrokeGate
 * animation. Revolvers take a shorter path.
 */
using UnityEngine;

public class GateSimulator : UsingWeaponPart
{
    public bool IsUsingPatron;
    public Transform Peen;
    public Vector3 InitPeenRotation;
    public float Corrector;
    public bool IsOnMaxDistance;
    public bool NeedMoveGate = true;
    public bool IsRevolver;

    /// <summary>
    /// IsUsingPatron is cleared before base.Start, so the OnMaxDistance call inside it returns
    /// early and chambers nothing.
    /// </summary>
    public override void Start()
    {
        IsUsingPatron = false;
        IsOnMaxDistance = false;

        if (Peen)
        {
            InitPeenRotation = Peen.localEulerAngles;
        }

        base.Start();
    }


    public override void OnMinDistance()
    {
        if (IsUsingPatron)
        {
            return;
        }

        IsUsingPatron = true;
        
        WeaponBase.Instance.DropPatron();
        WeaponBase.Instance.PlaySound("Gate");
    }

    public override void OnMaxDistance()
    {
        if (!IsUsingPatron)
        {
            return;
        }

        IsUsingPatron = false;
        WeaponBase.Instance.CreateBullet ();
        IsOnMaxDistance = true;
    }

    public override void OnClick ()
    {
        // While the gate is held open, a click goes to StartShoot. With no chambered round,
        // StartShoot plays EndShoot and clears IsGateBroked.
        if (WeaponBase.Instance.IsGateBroked)
        {
            WeaponBase.Instance.StartShoot();
        }
        else
        {
            base.OnClick ();
        }

    }

    public override bool OnMove(float _distance)
    {
        if (Peen && !IsOnMaxDistance)
        {
            // The peen turns with the Distance already updated by the base Update. For example,
            // Distance -0.02 with Corrector 1000 gives -20 degrees on x.
            Peen.localEulerAngles = InitPeenRotation + new Vector3(Distance * Corrector, 0f, 0f);
        }

        // With NeedMoveGate false, the handle itself stays put while the peen still rotates.
        if (NeedMoveGate)
        {
            return base.OnMove(_distance);
        }

        return false;
    }

    public override void OnReset()
    {
        if (!IsRevolver)
        {
            base.OnReset();
            
            // OnMaxDistance only chambers if a pull has set IsUsingPatron.
            if (WeaponBase.Instance.Clip.Ammo != 0)
            {
                OnMaxDistance();
                return;
            }
            
            if (Distance - MinDistance < (MaxDistance - MinDistance) * 0.5f)
            {
                if (!WeaponBase.Instance.IsGateBroked)
                {
                    Debug.Log ("Set Broke");
                    
                    WeaponBase.Instance.IsGateBroked = true;
                    WeaponBase.Instance.animation.Play("BrokeGate");
                }
                else
                {
                    Debug.Log ("Reset Broke");            
                }
                
            }
        }
        else
        {
            base.OnReset();
            
            if (Distance - MinDistance < (MaxDistance - MinDistance) * 0.5f)
            {
                if (!WeaponBase.Instance.IsGateBroked)
                {
                    Debug.Log ("Set Broke");
                    WeaponBase.Instance.animation.Play("BrokeGate");
                    OnMaxDistance();
                }
            }
        }

    }
    
    /// <summary>
    /// Returns the handle to its start pose without any of the chambering or gate-open handling.
    /// </summary>
    public void Reset()
    {
        base.OnReset();
    }
}

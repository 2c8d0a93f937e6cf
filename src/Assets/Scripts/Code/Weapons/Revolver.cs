/*
 * Revolver whose cylinder is the Clip's CreatedBullets list, with ActiveBullet as the index of the
 * next chamber to fire. CreateBullet points Clip.ActiveBullet at that chamber, and ShootEvent
 * advances the index. The gate callbacks either chamber the next round and replay the shot
 * animation, or mark the gate broken when chambers run out. DropBullets throws all bullet objects
 * out as physics bodies and empties the cylinder.
 */
using System.Collections.Generic;
using UnityEngine;

public class Revolver : WeaponBase 
{
    public int ActiveBullet;
    public AudioClip TouchBulletClip;
    public float     DropForce = 10;
    public override int GetAmmo ()
    {
        // Unfired rounds are chambers minus the fired count, e.g. 6 bullets with ActiveBullet 2
        // gives 4.
        return Clip.CreatedBullets.Count - ActiveBullet; 
    }

    public void DropBullets()
    {
        Debug.Log("Revolver Drop");
        for (int i = 0; i < Clip.CreatedBullets.Count; i++ )
        {
            float angle = Random.Range(0.0f, 360.0f);
            // Each bullet is detached and made non-kinematic so physics moves it. Velocity is
            // reset before a random backward impulse and spin.
            Clip.CreatedBullets[i].transform.parent = null;
            Clip.CreatedBullets[i].rigidbody.isKinematic = false;
            Clip.CreatedBullets[i].rigidbody.velocity = Vector3.zero;
            Clip.CreatedBullets[i].rigidbody.AddForce(-Clip.CreatedBullets[i].transform.forward.normalized * Random.Range(0.5f, DropForce),
                    ForceMode.Impulse);
            Clip.CreatedBullets[i].rigidbody.AddTorque(Random.Range(-DropForce, DropForce) * 10,
                    Random.Range(-DropForce, DropForce) * 10, Random.Range(-DropForce, DropForce) * 10, ForceMode.Impulse);

            // Each dropped bullet gets AutoDisable with a 5 second time and the touch clip, plus
            // AutoCorrect.
            AutoDisable.Create(Clip.CreatedBullets[i], 5.0f, true, TouchBulletClip);
            Clip.CreatedBullets[i].AddComponent<AutoCorrect>();
        }

        // A fresh list, so the dropped objects are no longer tracked by the clip.
        Clip.CreatedBullets = new List<GameObject>();
        Clip.ActiveBullet = null;
        ActiveBullet = 0;
    }

    public override void ReloadClip()
    {
        Debug.Log("Revolver reload clip");
        // Index reset before the base reload so chambering starts again from slot 0.
        ActiveBullet = 0;
        base.ReloadClip();
    }

    public override void CreateBullet()
    {
        Debug.Log("Create bullet");
        Clip.ActiveBullet = Clip.CreatedBullets[ActiveBullet];
    }

    public override void ShootEvent()
    {
        Debug.Log("Revolver Shoot");
        // The index advances even when no bullet is chambered; the effect and OnShoot run only
        // when one is.
        ActiveBullet++;
        if (Clip.ActiveBullet == null)
        {
            return;
        }

        CreateEffect();

        if(OnShoot != null)
        {
            OnShoot();
        }

        Debug.Log("Ammo: " + GetAmmo());
    }

    public override void GateRestore()
    {
        Debug.Log("Revolver Gate Restored");
        // Chambers the next round only while unfired chambers remain; ActiveBullet 6 of 6 skips
        // it.
        if (ActiveBullet < Clip.CreatedBullets.Count)
        {
            CreateBullet();
        }
        
        if (IsShooting && IsAutomatic)
        {
            StartShoot();
        }
    }

    public override void GateMoveEnd()
    {
        Debug.Log("Revolver Gate Move End");
        if (ActiveBullet < Clip.CreatedBullets.Count)
        {
            PlaySound("Gate");
            animation.Play("EndShoot");
        }
        else
        {
            // Out of chambers: flag the gate broken and clear the chambered bullet.
            IsGateBroked = true;
            Clip.ActiveBullet = null;
        }
    }

    public void StartLoop()
    {
        Source.Play();
    }

    public void StopLoop()
    {
        Source.Stop();
    }
}

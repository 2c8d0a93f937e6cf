/*
 * Shotgun with shell-by-shell reloading driven by animation events. StartShoot during a reload
 * sets IsWaiting, so the next CheckBullets call stops the reload and either fires or plays
 * EndReload. Otherwise CheckBullets replays the Bullet animation until Clip.Ammo reaches MaxAmmo.
 * AddBullet grows the clip by one shell. Outside simulation, ReloadClipEnd plays the gate
 * animation when nothing is chambered.
 */
using UnityEngine;

public class Shotgun : WeaponBase 
{
    public bool IsWaiting = false;
    public bool NeedWaitStartReload = false;
    public AudioClip PulBullet;
    public void CheckBullets () 
    {
        Debug.Log("Check bullet");
        if(IsWaiting)
        {
            Debug.Log("Sjoot for waiting");
            animation.Stop();
            IsWaiting = false;
            IsReloading = false;
            // All wait and reload flags are cleared before firing, so base.StartShoot sees a
            // normal state.
            NeedWaitStartReload = false;
            if (Clip.ActiveBullet != null)
            {
                base.StartShoot();
            }
            else
            {
                IsGateBroked = false;
                animation.Play("EndReload");
            }
        }
        else
        {
            // One shell per pass: Ammo 3 of MaxAmmo 5 replays Bullet, while Ammo 5 ends the
            // reload.
            if (Clip.Ammo < MaxAmmo)
            {
                animation.Stop();
                animation.Play("Bullet");
            }
            else
            {
                IsGateBroked = false;
                animation.Play("EndReload");
            }
        }
    }

    public void AddBullet()
    {
        Debug.Log("Add bulet");

        if(PlayerData.IsPlaySound)
        {
            Source.PlayOneShot(PulBullet);
        }

        // Rebuilds the clip's ammo with one more than the current bullet count.
        Clip.CreateAmmo(Clip.CreatedBullets.Count + 1);
    }

    public override void ReloadClipEnd()
    {
        Debug.Log("End reload");
        IsReloading = false;

        Debug.Log(Clip.Ammo);
        
        if(OnReloadEnd != null)
        {
            OnReloadEnd();
        }

        if(!IsSimulation && Clip.ActiveBullet == null)
        {
            PlaySound("Gate");
            animation.Play("Gate");
        }
    }

    public override void StartShoot()
    {
        Debug.Log("StartShoot");
        // A shot while waiting, once the reload-start wait has been cleared, only stops the
        // current animation.
        if(IsWaiting && !NeedWaitStartReload)
        {
            Debug.Log("Shoot with wating");
            animation.Stop();
        }
        else
        {
            if(IsReloading)
            {
                Debug.Log("Set Waiting");
                IsWaiting = true;
                NeedWaitStartReload = true;
            }
            else
            {
                Debug.Log("Shoot");
                // An empty clip starts a reload instead of firing.
                if (Clip.Ammo == 0)
                {
                    StartReload();
                }
                else
                {
                    base.StartShoot();
                }
            }
        }
    }
}

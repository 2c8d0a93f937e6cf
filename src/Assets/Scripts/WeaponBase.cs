/*
 * Scene singleton for the active weapon. It runs the firing, chambering and reload flow, stores
 * part and stat upgrades in PlayerPrefs, and derives damage, precision, capacity and fire rate
 * from ValueBase levels. Rounds move from the ClipSimulation list into Clip.ActiveBullet through
 * CreateBullet and are consumed by ShootEvent. GateMoveEnd, GateRestore, ReloadClip and
 * ReloadClipEnd advance the cycle, either playing EndShoot or holding the gate open through
 * IsGateBroked. StartShoot and StartReload set a flag and start an animation, and both refuse
 * while IsCanUse is false or a reload is running.
 */
using UnityEngine;
using System.Collections.Generic;


public class WeaponBase : MonoBehaviourSingleton<WeaponBase>
{
    public string WeaponName;

	public bool IsCanUse;
    public bool IsShooting;
	public bool IsReloading;
	public bool IsAutomatic;
	/// <summary>
	/// True when the gate is held open after the last round; StartShoot then closes the gate
	/// instead of firing.
	/// </summary>
	public bool IsGateBroked;
    public bool IsSimulation;
    /// <summary>
    /// When false, GateMoveEnd skips ejecting a shell.
    /// </summary>
    public bool IsDropShellOnGateEnd = true;

	public Transform Point;

	public GameObject ShellPrefab;

	/// <summary>
	/// Raised from ShootEvent for each round fired.
	/// </summary>
	public System.Action OnShoot;
	public System.Action OnReloadEnd;

	public Transform FlashPoint;
	public GameObject FlashEffect;
    public ClipSimulation Clip;
    public int MoneyCost;

    [System.Serializable]
    public class WeaponPart
    {
        public GameObject Object;
        public EWeaponParts PartType;
        public string PartName;
        public string Description;
        public bool IsUsed;
        public bool IsBought;
        public int MoneyCost;
    }

    public List<WeaponPart> WeaponParts;
    public FuseSimulator Fuse;
    public ValueBase DamageValue;
	public ValueBase PrecisionValue;
    public ValueBase FireRateValue;
    public ValueBase AmmoValue;

	public Vector3 DeltaPosition;
	
	public AudioSource Source;
	public AudioClip ShootSound;
	public AudioClip ClipOut;
	public AudioClip ClipIn;
	public AudioClip BoltPull;

	public AudioClip AddingSound;


    /// <summary>
    /// Every entry whose Object matches is turned off, and the change is saved at once.
    /// </summary>
    public void RemovePart(GameObject _object)
    {
        for (int i = 0; i < WeaponParts.Count; i++)
        {
            if (_object == WeaponParts[i].Object)
            {
                WeaponParts[i].IsUsed = false;
                WeaponParts[i].Object.SetActive(false);
            }
        }

        SaveParts();
    }

    public void ActivatePart(GameObject _object)
    {
        for (int i = 0; i < WeaponParts.Count; i++)
        {
            if (_object == WeaponParts[i].Object)
            {
                WeaponParts[i].IsUsed = true;
                WeaponParts[i].Object.SetActive(true);
            }
        }

        SaveParts();
    }

    /// <summary>
    /// Returns the name of the first matching entry, or an empty string when nothing matches.
    /// </summary>
    public string GetNameOfPart(GameObject _object)
    {
        for (int i = 0; i < WeaponParts.Count; i++)
        {
            if (_object == WeaponParts[i].Object)
            {
                return WeaponParts[i].PartName;
            }
        }

        return string.Empty;
    }

    public string GetDescriptionOfPart(GameObject _object)
    {
        for (int i = 0; i < WeaponParts.Count; i++)
        {
            if (_object == WeaponParts[i].Object)
            {
                return WeaponParts[i].Description;
            }
        }
        
        return string.Empty;
    }

    public void SaveParts()
    {
        for (int i = 0; i < WeaponParts.Count; i++)
        {
            // Each key joins WeaponPart_, the weapon name, the part type and a Used or Bought
            // suffix, so parts are stored per weapon name.
            PlayerPrefs.SetInt("WeaponPart_" + name + "_" + WeaponParts[i].PartType.ToString() + "_Used", WeaponParts[i].IsUsed ? 1 : 0);
            PlayerPrefs.SetInt("WeaponPart_" + name + "_" + WeaponParts[i].PartType.ToString() + "_Bought", WeaponParts[i].IsBought ? 1 : 0);
        }

        // Stats are saved with no prefix, so their keys are SaveKey alone.
        DamageValue.Save();
        PrecisionValue.Save();
        AmmoValue.Save();
        FireRateValue.Save();
        
        PlayerPrefs.Save();
    }

    public void LoadParts()
    {
        for (int i = 0; i < WeaponParts.Count; i++)
        {
            WeaponParts[i].IsUsed = PlayerPrefs.GetInt("WeaponPart_" + name + "_" + WeaponParts[i].PartType.ToString() + "_Used", 0) == 1 ? true : false;
            WeaponParts[i].IsBought = PlayerPrefs.GetInt("WeaponPart_" + name + "_" + WeaponParts[i].PartType.ToString() + "_Bought", 0) == 1 ? true : false;
            // Each loaded part is shown or hidden to match its saved Used flag.
            WeaponParts[i].Object.SetActive(WeaponParts[i].IsUsed);
        }

        DamageValue.Load();
        PrecisionValue.Load();
        AmmoValue.Load();
        FireRateValue.Load();
    }

    public float Damage
    {
        get { return DamageValue.GetValueForLevel(); }
    }

    public float Precision
    {
        get { return PrecisionValue.GetPrecisionForLevel(); }
    }

    public int MaxAmmo
    {
        get {
            // Non-revolver capacity is the base value times the coefficient, rounded up: 30 × 1.25
            // = 37.5 gives 38. Names containing Revolver use the fixed table instead.
            if (!name.Contains("Revolver"))            
                return Mathf.CeilToInt(AmmoValue.BaseValue * PlayerData.UpgradeCoeff[AmmoValue.Level]);
            else
                return PlayerData.AmmoForRevolver[AmmoValue.Level];
        }
    }

    public float FireRate
    {
        get { return FireRateValue.BaseValue * PlayerData.UpgradeCoeff[FireRateValue.Level]; }
    }

    public void Awake()
    {
        // The clone suffix has to be removed before LoadParts, because every saved key contains
        // the name and instances must share the prefab's keys.
        name = this.name.Replace ("(Clone)", string.Empty);

        LoadParts();

		MonoBehaviourSingleton<WeaponBase>.Cache();

        PlayerData.ApplyWeaponData();
	}

    public void Start()
    {
        // Fills the clip and empties the chamber; outside simulation, one round is chambered right
        // away.
        Clip.CreateAmmo(MaxAmmo);
        Clip.ActiveBullet = null;
        
        if (!IsSimulation)
        {
            Clip.SetBullet();
        }

        IsGateBroked = false;
    }

    public bool IsCanSwitchMode()
    {
        if (Fuse == null)
        {
            return false;
        }

        // Switching needs more than two fuse states.
        return Fuse.States.Length > 2;
    }

    public void SwitchMode()
    {
        Fuse.ActiveState++;
        if (Fuse.ActiveState >= Fuse.States.Length - 1)
        {
            Fuse.ActiveState = 0;
        }

        Fuse.ApplyState();
    }

    public virtual void CreateEffect()
    {
        GameObject effect = (GameObject)Instantiate(FlashEffect);
        effect.transform.parent = FlashPoint;
		effect.transform.position = FlashPoint.position;
        effect.transform.forward = FlashPoint.forward;
		// With the silencer equipped, the AddingSound clip plays instead of the shot sound.
		if (PlayerData.IsPlaySound)
			Source.PlayOneShot(PlayerData.IsHasAndEquipPart (EWeaponParts.SILENCER) ? AddingSound : ShootSound);
    }

    public virtual void DestroyWeapon()
    {
        Destroy(gameObject);
    }

    public virtual void StartShoot()
    {
        if (!IsCanUse)
        {
            return;
        }

        if (IsReloading)
        {
            return;
        }

        // With nothing chambered no shot starts; if the gate was held open, EndShoot closes it
        // instead.
        if (Clip.ActiveBullet == null)
        {
            if (IsGateBroked)
            {
                animation.Play("EndShoot");
                IsGateBroked = false;
            }

            return;
        }

        IsShooting = true;

        // The base value cancels out, so the speed equals the level's upgrade coefficient; for
        // example, 1.2 plays 20% faster.
        animation["StartShoot"].speed = FireRateValue.BaseValue * PlayerData.UpgradeCoeff[FireRateValue.Level] / FireRateValue.BaseValue;

        animation.Play("StartShoot");
    }

    public void StopShoot()
    {
        IsShooting = false;
    }

    public void StartReload()
    {
        Debug.Log("Start Reload");

        if (!IsCanUse)
        {
            return;
        }

        if (IsReloading)
        {
            return;
        }

        IsReloading = true;

        animation.Play("Reload");
    }

	public void PlaySound(string _name)
	{
		if (!PlayerData.IsPlaySound) {
			return;
		}

		// Only ClipIn, ClipOut and Gate map to a clip; any other name plays nothing.
		if (_name == "ClipIn") {
			Source.PlayOneShot(ClipIn);	
		}
		
		if (_name == "ClipOut") {
			Source.PlayOneShot(ClipOut);					
		}

		if (_name == "Gate") {
			Source.PlayOneShot(BoltPull);
		}
	}

    public void DropPatron()
    {
        if (Clip.ActiveBullet == null)
        {
            return;
        }

        // Detaching the round and unfreezing its rigidbody lets it fall out under physics, with an
        // upward impulse from Point.
        Clip.ActiveBullet.transform.parent = null;

        if (Clip.ActiveBullet.rigidbody != null)
        {
            Clip.ActiveBullet.rigidbody.isKinematic = false;
            Clip.ActiveBullet.rigidbody.AddForce(Point.up, ForceMode.Impulse);
        }
        
        AutoDisable.Create(Clip.ActiveBullet, 5, true);

        // Clearing the chamber lets a later SetBullet take the next round.
        Clip.ActiveBullet = null;
    }

	public virtual void CreateBullet()
	{
		// Any chambered round is ejected first. When the clip is empty, nothing is chambered.
		if (Clip.ActiveBullet != null)
        {
            DropPatron();
        }
        
		if (!Clip.SetBullet())
        {
            return;
        }
        
        // Seats the round at Point with a zeroed local pose.
        Clip.ActiveBullet.transform.parent = Point;
        Clip.ActiveBullet.transform.localPosition = Vector3.zero;
        Clip.ActiveBullet.transform.localEulerAngles = Vector3.zero;
    }

    public virtual void ShootEvent()
    {
        Debug.Log("Shoot " + GetAmmo());
        
        // With nothing chambered there is no effect, no event and nothing to destroy.
        if (Clip.ActiveBullet == null)
        {
            return;
        }
        
        CreateEffect();
        
        if (OnShoot != null)
        {
            OnShoot();
        }
        
        Destroy(Clip.ActiveBullet);
    }

    public virtual void GateMoveEnd()
    {
        Debug.Log("Gate Move End " + GetAmmo());

        if (IsDropShellOnGateEnd)
            DropShell ();

		// With rounds left, EndShoot plays; with the clip empty, the gate stays open through
		// IsGateBroked.
		if (Clip.CreatedBullets.Count != 0) {
			PlaySound("Gate");
		        animation.Play("EndShoot");
		} else {
            IsGateBroked = true;

		}


    }

    public void DropShell()
    {
        if (ShellPrefab == null)
        {
            return;
        }

        GameObject shell = (GameObject)Instantiate(ShellPrefab);
        shell.transform.position = Point.position;
        // ShellPrefab must carry a rigidbody for the impulse.
        shell.rigidbody.AddForce(Point.up, ForceMode.Impulse);
    }


    public virtual void GateRestore()
    {
        Debug.Log("Gate Restored " + GetAmmo());

        // Chambers the next round, then fires again while the trigger is held on an automatic
        // weapon.
        if (Clip.CreatedBullets.Count != 0)
        {
            CreateBullet();
        }

        if (IsShooting && IsAutomatic)
        {
            StartShoot();
        }
    }

    public virtual void ReloadClip()
    {
        Debug.Log("Reloading Clip " + GetAmmo());
        
        // CreateAmmo replaces every loose round, but the chambered one stays.
        Clip.CreateAmmo(MaxAmmo);
    }

    public virtual void ReloadClipEnd()
    {
        Debug.Log("Reload End " + GetAmmo());

        IsReloading = false;

        if (OnReloadEnd != null)
        {
            OnReloadEnd();
        }
        
        // Outside simulation, the bolt is closed with EndShoot and the bolt sound.
        if (!IsSimulation)
        {
            animation.Play("EndShoot"); 
            PlaySound("Gate");
        } 
    }

    /// <summary>
    /// Gives the same count as Clip.Ammo.
    /// </summary>
    public virtual int GetAmmo()
    {
        return Clip.CreatedBullets.Count + (Clip.ActiveBullet != null ? 1 : 0);
    }
}

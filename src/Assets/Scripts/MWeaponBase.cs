/*
 * Drives one weapon's firing and reloading cycle, timed by its animations. Init loads the level
 * values and fills Clip. StartShooting runs the Shoot coroutine, which waits part of ShootTime,
 * spawns a muzzle flash, uses up the active bullet through ShootEvent and SetBullet, waits out the
 * rest of the period, and then calls EndShooting. EndShooting either chains another cycle for an
 * automatic weapon or, once the clip has no active bullet, plays BrokeGate. A broken gate has to
 * be cleared by CheckGate, which runs from the next StartShooting or from EndReloading, before the
 * weapon can fire again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MWeaponBase : MonoBehaviourSingleton<MWeaponBase>
{
	#region Public Vars
	public bool IsSimulation = false;
	public bool IsAutomatic = false;

	public bool IsShooting = false;
	public bool IsReloading = false;
	public bool IsGateBroke = false;

	/// <summary>
	/// ShootTime is the number of seconds per shot and is set in Init. ShootTimeEvent is the
	/// fraction of that period at which the shot fires. ReloadClipTimeEvent is the number of
	/// seconds after a reload starts at which the clip is refilled.
	/// </summary>
	public float ShootTime = 0.0f;
	public float ShootTimeEvent = 0.0f;
	public float ReloadClipTimeEvent = 0.0f;

	public Transform BulletPoint = null;
	#endregion

	#region Weapon Configs
	public MWeaponClip Clip = null;
	#endregion

	#region Weapon GFX
	// Flash
	public GameObject FlashPrefab = null;
	public Transform FlashPoint = null;
	#endregion

	#region Configs
	public ValueBase AmmoValue = null;
	public ValueBase FireRate = null;
	#endregion

	public void Start()
	{
		Init(true);
	}

	public void Init(bool _isSimulation)
	{
		IsSimulation = _isSimulation;
		// Removing the clone suffix means an instantiated copy passes the same name to Load as its
		// prefab does.
		name = name.Replace("(Clone)", System.String.Empty);

		AmmoValue.Load(name);
		FireRate.Load(name);

		// A fire rate of 10 gives a ShootTime of 0.1 s. A fire rate of zero gives positive
		// infinity under float division.
		ShootTime = 1.0f / FireRate.GetValueForLevel();

		// Load weapon configs
		Clip.Init(Mathf.CeilToInt(AmmoValue.GetValueForLevel()));
	}

	public void StartShooting()
	{
		// When the gate is broken, this press only plays the gate-clearing animation and fires
		// nothing.
		if(IsGateBroke)
		{
			CheckGate();
			return;
		}

		if(IsShooting == false && IsReloading == false)
		{
			// With no chambered bullet there is nothing to fire.
			if(Clip.ActiveBullet == null)
			{
				return;
			}

			if(IsReloading)
			{
				return;
			}

			IsShooting = true;

			animation.Stop();
			// Setting the speed to 1/ShootTime makes a one-second clip finish in exactly one shot
			// period.
			animation["NormalShoot"].speed = 1 / ShootTime;
			animation.Play("NormalShoot");
			
			// Stopping any running Shoot first keeps only one cycle active.
			StopCoroutine("Shoot");
			// Start Shoot
			StartCoroutine("Shoot");
		}
	}

	public void CheckGate()
	{
		if(IsGateBroke)
		{
			animation.Play("Gate");
			IsGateBroke = false;
		}
	}

	public void StopShooting()
	{
		Debug.Log("Stop Shooting");

		if(IsAutomatic)
		{
			StopCoroutine("Shoot");
		}

		IsShooting = false;
	}

	public IEnumerator Shoot()
	{
		Debug.Log("StartShoot: " + ShootTimeEvent * ShootTime);
		// With ShootTime 0.1 and ShootTimeEvent 0.3, the shot fires after 0.03 s and the cycle
		// ends 0.07 s later.
		yield return new WaitForSeconds(ShootTimeEvent * ShootTime);
		// Create and set flash
		GameObject _flash = (GameObject)GameObject.Instantiate(FlashPrefab);
		_flash.transform.parent = FlashPoint;
		_flash.transform.localPosition = Vector3.zero;
		_flash.transform.localEulerAngles = Vector3.zero;
		Debug.Log("Shoot: " + (ShootTime -  ShootTimeEvent * ShootTime));
		ShootEvent();						// Shoot for Manual and Auto weapon
		yield return new WaitForSeconds(ShootTime - (ShootTimeEvent * ShootTime));
		Debug.Log("End Shoot");
		EndShooting();						// End Shoot
	}

	public void ShootEvent()
	{
		Debug.Log("Shoot Event");

		// Destroy active one
		Destroy(Clip.ActiveBullet);

		SetBullet();
	}

	public void EndShooting()
	{
		Debug.Log("EndShooting");

		// Starting a reload partway through a cycle clears the shooting state.
		if(IsReloading == true)
		{
			StopShooting();
		}

		// If the last shot emptied the clip, the gate breaks and no further cycle is chained.
		if(Clip.ActiveBullet == null)
		{
			animation.Play("BrokeGate");
			IsGateBroke = true;
			return;
		}
		else
		{
			// Only an automatic weapon whose trigger is still held chains the next cycle. A manual
			// weapon fires once per StartShooting.
			if(IsAutomatic == true && IsShooting == true)
			{
				StartCoroutine("Shoot");
			}
		}
	}

	public void StartReloading()
	{
		IsReloading = true;
		animation.Play("Reload");
		// Both callbacks are scheduled by method name. EndReloading runs when the Reload clip
		// ends, and ReloadClip runs earlier at ReloadClipTimeEvent, so the bullets reappear
		// partway through the animation.
		Invoke("EndReloading", animation["Reload"].length);
		Invoke("ReloadClip", ReloadClipTimeEvent);
	}

	public void ReloadClip()
	{
		Debug.Log("Reload Clip");
		Clip.Init(Mathf.CeilToInt(AmmoValue.GetValueForLevel()));
	}

	public void EndReloading()
	{
		Debug.Log("End Reloading");
		IsReloading = false;
		CheckGate();
	}

	public void PlaySound(string _name)
	{

	}

	public void SetBullet()
	{
		// On an empty clip, ActiveBullet is left as the destroyed object. Unity compares that
		// object equal to null once destruction completes, so EndShooting sees an empty clip.
		if(Clip.SetActiveBullet() == false)
		{
			return;
		}

		Clip.ActiveBullet.transform.parent = BulletPoint;
		Clip.ActiveBullet.transform.localPosition = Vector3.zero;
		Clip.ActiveBullet.transform.localEulerAngles = Vector3.zero;
	}
}

/*
 * Holds the visible bullets of a clip. Init destroys the previous bullet objects and spawns one
 * per unit of ammo, each parented to a bullet point. SetActiveBullet moves the first bullet into
 * ActiveBullet and shifts the rest one point forward, and any bullets beyond the number of points
 * stack on the last point.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class MWeaponClip
{
	public GameObject ActiveBullet = null;
	public GameObject BulletPrefab = null;
	public Transform[] BulletPoints = null;
	public List<GameObject> CreatedBullets = null;

	public void Init(int _ammo)
	{
		// Remove old bullets
		foreach(GameObject _go in CreatedBullets)
		{
			GameObject.Destroy(_go);
		}

		CreatedBullets = new List<GameObject>();

		int index = 0;

		// Create new bullets
		for(int i = 0; i < _ammo; i++)
		{
			// With 3 points and 5 ammo, the bullets go to points 0, 1, 2, 2 and 2.
			if(i < BulletPoints.Length)
			{
				index = i;
			}
			else
			{
				index = BulletPoints.Length - 1;
			}

			GameObject _go = (GameObject)GameObject.Instantiate(BulletPrefab);
			_go.transform.parent = BulletPoints[index];
			_go.transform.localPosition = Vector3.zero;
			_go.transform.localEulerAngles = Vector3.zero;
			CreatedBullets.Add(_go);
		}
	}

	public bool SetActiveBullet()
	{
		// An empty clip returns false and leaves ActiveBullet unchanged.
		if(CreatedBullets.Count == 0)
		{
			return false;
		}
		
		ActiveBullet = CreatedBullets[0];
		CreatedBullets.RemoveAt(0);

		int index = 0;

		for(int i = 0; i < CreatedBullets.Count; i++)
		{
			if(i < BulletPoints.Length)
			{
				index = i;
			}
			else
			{
				index = BulletPoints.Length - 1;
			}

			CreatedBullets[i].transform.parent = BulletPoints[index];
			CreatedBullets[i].transform.localPosition = Vector3.zero;
			CreatedBullets[i].transform.localEulerAngles = Vector3.zero;
		}

		return true;
	}
}

/*
 * Stores a weapon's part names as a single comma-joined PlayerPrefs string, and Load splits that
 * string back, dropping any empty entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayerWeapon
{
	public string WeaponName = null;
	public List<string> WeaponParts = null;

	public void Save()
	{
		PlayerPrefs.SetString("PlayerWeaponParts", String.Join(",", WeaponParts.ToArray()));
	}

	public void Load()
	{
		WeaponParts = new List<string>();
		WeaponParts.AddRange(PlayerPrefs.GetString("PlayerWeaponParts").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

	}
}

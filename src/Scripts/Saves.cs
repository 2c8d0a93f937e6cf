/*
 * Static progress store holding a star record for each weapon type, score and time arrays for each
 * location, money, and the current location and level indices, all persisted through PlayerPrefs.
 * Load must run before CurrentLocationSaves or GetSavesLocationByIndex are used, because it fills
 * savesLocations. Save writes everything and then flushes. The array helpers store each element
 * under its prefix followed by its index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Saves
{
	public const int TOTAL_LOCATION = 3;
	public const int LEVELS_IN_LOCATION = 21;
	
	public static int TotalMoney = 0;
	public static int CurrentLocationIndex = 0;
	public static int CurrentLevelIndex = 12;
	
	private static SavesWeapon _currentSavesWeapon = null;
		
	private static string currentWeaponName = null;
	
	private static readonly SavesWeapon savesPistol = new SavesWeapon(WeaponType.PISTOL);
	private static readonly SavesWeapon savesUzi = new SavesWeapon(WeaponType.UZI);
	private static readonly SavesWeapon savesRifle = new SavesWeapon(WeaponType.RIFLE);
	private static readonly SavesWeapon savesShotgun = new SavesWeapon(WeaponType.SHOTGUN);
	private static readonly SavesWeapon savesMachinegun = new SavesWeapon(WeaponType.MACHINEGUN);
	private static readonly SavesWeapon savesRevolver = new SavesWeapon(WeaponType.REVOLVER);
	
	private static List<SavesLocation> savesLocations = new List<SavesLocation>();
	
	public static SavesWeapon currentSavesWeapon
	{
		// The cached record is re-resolved only when the lowercased current weapon name changes.
		// Names are tested in order, shotgun, machinegun, rifle, uzi, revolver, and anything else,
		// such as "gun_01", maps to the pistol.
		get
		{	
			string _newWeaponName = PlayerData.CurrentWeapon.ToLower();
			if(_newWeaponName != currentWeaponName || _currentSavesWeapon == null)
			{
				currentWeaponName = _newWeaponName;
				
				if(currentWeaponName.IndexOf("shotgun") > -1)
				{
					_currentSavesWeapon = savesShotgun;
				}
				else if(currentWeaponName.IndexOf("machinegun") > -1)
				{
					_currentSavesWeapon = savesMachinegun;
				}
				else if(currentWeaponName.IndexOf("rifle") > -1)
				{
					_currentSavesWeapon = savesRifle;
				}
				else if(currentWeaponName.IndexOf("uzi") > -1)
				{
					_currentSavesWeapon = savesUzi;
				}
				else if(currentWeaponName.IndexOf("revolver") > -1)
				{
					_currentSavesWeapon = savesRevolver;
				}
				else
				{
					_currentSavesWeapon = savesPistol;
				}
			}
			
			return _currentSavesWeapon;
		}
	}
	
	public static SavesLocation CurrentLocationSaves
	{
		get
		{
			// The index is not checked. It must lie between 0 and TOTAL_LOCATION-1, and Load must
			// have run first.
			return savesLocations[CurrentLocationIndex];
		}
	}
	
	public static SavesLocation GetSavesLocationByIndex(int locationIndex)
	{
		return savesLocations[locationIndex];
	}

	public static void Save()
	{
		savesPistol.save();
		savesUzi.save();
		savesRifle.save();
		savesShotgun.save();
		savesMachinegun.save();
		savesRevolver.save();
		
		PlayerPrefs.SetInt("TotalMoney", TotalMoney);
		PlayerPrefs.SetInt("CurrentLocationIndex", CurrentLocationIndex);
		PlayerPrefs.SetInt("CurrentLevelIndex", CurrentLevelIndex);
		
		// Save expects Load to have already added at least TOTAL_LOCATION entries.
		for(int i = 0; i < TOTAL_LOCATION; i++)
		{
			savesLocations[i].Save();
		}
		
		PlayerPrefs.Save();
	}
	
	public static void Load()
	{
		for(int i = 0; i < TOTAL_LOCATION; i++)
		{
			SavesLocation savesLocation = new SavesLocation(i);
			savesLocation.Load();
			savesLocations.Add(savesLocation);
		}
		
		savesPistol.load();
		savesUzi.load();
		savesRifle.load();
		savesShotgun.load();
		savesMachinegun.load();
		savesRevolver.load();
		
		// After loading, the pistol's message flag is forced to true, whatever was stored.
		savesPistol.isMessageShow = true;
		
		// Missing keys read as 0, so a fresh install starts at location 0, level 0, overriding the
		// field's initial value of 12.
		TotalMoney = PlayerPrefs.GetInt("TotalMoney");
		CurrentLocationIndex = PlayerPrefs.GetInt("CurrentLocationIndex");
		CurrentLevelIndex = PlayerPrefs.GetInt("CurrentLevelIndex");
	}
	
	public static void SaveFloatArray(string prefix, ref float[] array)
	{
		for(int i = 0; i < array.Length; i++)
		{
			// The prefix "Location1" with index 3 gives the key "Location13".
			PlayerPrefs.SetFloat(prefix + i, array[i]);
		}
	}
	
	public static void LoadFloatArray(string prefix, ref float[] array)
	{
		// A missing key reads as 0.
		for(int i = 0; i < array.Length; i++)
		{
			array[i] = PlayerPrefs.GetFloat(prefix + i);
		}
	}
	
	public static void SaveIntArray(string prefix, ref int[] array)
	{
		for(int i = 0; i < array.Length; i++)
		{
			PlayerPrefs.SetInt(prefix + i, array[i]);
		}
	}
	
	public static void LoadIntArray(string prefix, ref int[] array)
	{
		for(int i = 0; i < array.Length; i++)
		{
			array[i] = PlayerPrefs.GetInt(prefix + i);
		}
	}
}

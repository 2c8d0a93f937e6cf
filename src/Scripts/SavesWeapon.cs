/*
 * Records the stars for one weapon type as one array of LEVELS_IN_LOCATION values per location,
 * where -1 means no record, together with a message-shown flag. Keys begin with "weapon_<type>_".
 * The constructor fills in the defaults, and load overwrites them from PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavesWeapon
{
	public WeaponType weaponType = WeaponType.PISTOL;
	private string weaponPrefix = string.Empty;
	public List<int[]> levelsStars = new List<int[]>(10);
	public bool isMessageShow = false;

	public SavesWeapon(WeaponType weaponType)
	{
		this.weaponType = weaponType;
		weaponPrefix = "weapon_" + weaponType + "_";
		initializeDefaultValues();
	}

	public bool isLocationOpen(int locationIndex)
	{
		// The first location is always open. Any later location opens when the last level of the
		// previous one has positive stars, so location 1 opens once levelsStars[0][20] > 0.
		if(locationIndex <= 0)
		{
			return true;
		}

		int[] _stars = levelsStars[locationIndex - 1];
		int _count = _stars.Length;
		int _locationStars = _stars[_count - 1];
		
		return _locationStars > 0;
	}
	
	public int getStarsCount(int locationIndex, int levelIndex)
	{
		return levelsStars[locationIndex][levelIndex];
	}

	public void setStarsCount(int locationIndex, int levelIndex, int starsCount)
	{
		levelsStars[locationIndex][levelIndex] = starsCount;
	}

	private void initializeDefaultValues()
	{
		for(int i = 0; i < Saves.TOTAL_LOCATION; i++)
		{
			int[] _stars = new int[Saves.LEVELS_IN_LOCATION];
			for(int j = 0; j < _stars.Length; j++)
			{
				_stars[j] = -1;
			}
			levelsStars.Add(_stars);
		}
	}

	public void load()
	{
		string _key = weaponPrefix + "isMessageShow";
		// A missing key reads as 0, which means false.
		isMessageShow = (PlayerPrefs.GetInt(_key) == 1);
		
		for(int i = 0; i < levelsStars.Count; i++)
		{
			int[] _stars = levelsStars[i];
			for(int j = 0; j < _stars.Length; j++)
			{
				_key = weaponPrefix + "Location" + i + "_Level" + j;
				// Checking HasKey separates an unplayed level, which stays -1, from a stored 0
				// stars.
				if(PlayerPrefs.HasKey(_key))
				{
					_stars[j] = PlayerPrefs.GetInt(_key);
				}
				else
				{
					_stars[j] = -1;
				}
			}
		}
	}

	public void save()
	{
		string _key = weaponPrefix + "isMessageShow";
		PlayerPrefs.SetInt(_key, isMessageShow ? 1 : 0);
		
		for(int i = 0; i < levelsStars.Count; i++)
		{
			int[] _stars = levelsStars[i];
			for(int j = 0; j < _stars.Length; j++)
			{
				_key = weaponPrefix + "Location" + i + "_Level" + j;
				// Every level is written, including levels still at -1.
				PlayerPrefs.SetInt(_key, _stars[j]);
			}
		}
	}
}

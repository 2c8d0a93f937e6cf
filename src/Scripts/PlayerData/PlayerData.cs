/*
 * Static store for player state, covering settings, sound flags, money, owned weapons and upgrade
 * tables, all persisted through PlayerPrefs. LoadData reads the values only once, guarded by
 * IsLoaded, and SaveData writes all of them back. Setting Money raises OnMoneyChange and then
 * saves. Once ServerWeaponData is set, its JSON entries override the base values of the current
 * WeaponBase instance or the maximum caps. Part ownership queries build their keys from
 * CurrentWeapon.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PlayerData
{
	public static string CurrentWeapon = "Gun_01";
	public static string CurrentLocation = "LocationFactorySmall";
	
	public static bool IsLoaded = false;
	public static bool IsScreenControll = true;
	public static bool IsInverseYAxis = false;
	public static float Sensivity;
	public static int ActiveWeapon = 0;
	
	// Sounds parameters
	// private
	private static bool _music = false;
    private static bool _sound = false;
	// public
	public static bool IsPlayMusic
	{
		set
		{
			_music = value;
		}
		
		get
		{
			if(IsGlobalSoundsMusic)
			{
				return _music;
			}
			return false;
		}
	}
	
	public static bool IsPlaySound
	{
		set
		{
			_sound = value;
		}
		
		get
		{
			if(IsGlobalSoundsMusic)
			{
				return _sound;
			}
			return false;
		}
	}
	
	public static bool IsGlobalSoundsMusic = false;

	public static EWindowType StartWindow = EWindowType.MAIN_MENU;

	/// <summary>
	/// The empty default delegate lets the Money setter invoke it without a null check. Handlers
	/// receive the new value first and the old one second.
	/// </summary>
	public static Action<int, int> OnMoneyChange = (a, b) => { };
	private static int _money = 0;
    public static int Money
    {
        get
        {
            return _money;
        }
        set
        {
            // Every assignment saves all the data, even when the value is unchanged.
            int _oldMoney = _money;
            _money = value;
            OnMoneyChange(_money, _oldMoney);
            SaveData();
        }
    }

    public static List<PlayerWeapon> Weapons = null;
    public static JsonData[] ServerWeaponData = null;
	
	#region Levels Money Config
	public static int baseMoneyForLevel = 250;
	public static int moneyForLevelInc = 125;
	
	public static int hostageMoneyPenalty = 300;
	public static int accuracyMoneyBonus = 50;
	#endregion
	
	#region Levels Scores
	public static int enemyScores = 200;
	public static int scoresForLevel = 1000;
	#endregion

    #region Upgrades
    // Maximum weapon parameters
    public static float MaximumDamage = 350.0f;
    public static float MaximumPrecision = 1.0f;
    public static float MaximumAmmo = 370.0f;
    public static float MaximumFireRate = 83.0f;

    /// <summary>
    /// UpgradeCoeff, UpgradeCost and AmmoForRevolver each hold ten entries.
    /// </summary>
    public static float[] UpgradeCoeff = new float[]
    {
        1.0f, 1.1053240f, 1.2233796f, 1.4594908f, 1.7071760f, 2.0358796f, 2.5682871f, 3.3402777f, 4.5474540f, 5.8842590f
    };

    public static float[] UpgradeCost = new float[]
    {
		100,  250,  600, 1300, 2800,  5800,  11600,  20000, 35000, 50000       
    };
	
	public static int[] AmmoForRevolver = new int[]{5, 6, 7, 8, 10, 12, 14, 16, 18, 20};
    #endregion
	
	public static void CheckGlobalMusic()
	{
		// If both sound and music are off, the global switch is turned off and both individual
		// flags are turned back on, so re-enabling the global switch restores both.
		if(_sound == false && _music == false)
		{
			IsGlobalSoundsMusic = false;

			_music = true;
			_sound = true;
		}
		else
		{
			IsGlobalSoundsMusic = true;
		}
	}
	
	public static void ApplyWeaponData()
	{
		if(ServerWeaponData == null)
		{
			return;
		}
		
		for(int i = 0; i < ServerWeaponData.Length; i++)
		{
			// An entry applies when its Name equals the current weapon's name. Damage is parsed as
			// an int and Precision as a float, and malformed text makes Parse throw.
			if(ServerWeaponData[i]["Name"].ToString().Equals(WeaponBase.Instance.name))
			{
				WeaponBase.Instance.DamageValue.BaseValue = int.Parse(ServerWeaponData[i]["Damage"].ToString());
				WeaponBase.Instance.PrecisionValue.BaseValue = float.Parse(ServerWeaponData[i]["Precision"].ToString());
			}
		}
	}

	public static void ApplyMaximumWeaponStates()
    {
		if(ServerWeaponData == null)
		{
			return;
		}

		for(int i = 0; i < ServerWeaponData.Length; i++)
		{
			// The entry named "maximum" holds the caps for all four stats.
			if(ServerWeaponData[i]["Name"].ToString().Equals("maximum"))
			{
				MaximumDamage = float.Parse(ServerWeaponData[i]["Damage"].ToString());
				MaximumPrecision = float.Parse(ServerWeaponData[i]["Precision"].ToString());
				MaximumFireRate = float.Parse(ServerWeaponData[i]["FireRate"].ToString());
				MaximumAmmo = float.Parse(ServerWeaponData[i]["Ammo"].ToString());
			}
		}
    }

    public static WeaponBase CreateWeapon(bool _isSimulation = false)
    {
        // The prefab is loaded from Resources under Weapons/ using CurrentWeapon.
        GameObject _weaponGO = (GameObject)GameObject.Instantiate(Resources.Load("Weapons/" + CurrentWeapon, typeof(GameObject)));
		WeaponBase _weapon = _weaponGO.GetComponent<WeaponBase>();
		_weapon.IsSimulation = _isSimulation;
        return _weapon;
    }

    public static bool IsHasAndEquipPart(EWeaponParts _part)
    {
        if(IsBought(_part) == false || IsUsed(_part) == false)
        {
            return false;
        }

        return true;
    }

    public static bool IsBought(EWeaponParts _part)
    {
        // The keys take the form WeaponPart_<weapon>_<part>_Bought or _Used. A missing key reads
        // as 0, which means false.
        return (PlayerPrefs.GetInt("WeaponPart_" + CurrentWeapon + "_" + _part.ToString() + "_Bought", 0) == 0) ? false : true;
    }

    public static bool IsUsed(EWeaponParts _part)
    {
        return (PlayerPrefs.GetInt("WeaponPart_" + CurrentWeapon + "_" + _part.ToString() + "_Used", 0) == 0) ? false : true;
    }

    public static void LoadData()
    {
        // Repeated calls do nothing until IsLoaded is cleared.
        if(IsLoaded) return;
        Debug.Log("Loading Data");

        // On a fresh install the defaults are money 50, screen control on, Y axis not inverted,
        // sensitivity 0.5, and sound, music and the global switch all on.
        _money = PlayerPrefs.GetInt("Money", 50);
        IsScreenControll = (PlayerPrefs.GetInt("Setting_Controll", 1) == 1) ? true : false;
		IsInverseYAxis = (PlayerPrefs.GetInt("Setting_YAxis", 0) == 1) ? true : false;
        Sensivity = PlayerPrefs.GetFloat("Settings_Sensivity", 0.5f);
        
		_sound = (PlayerPrefs.GetInt("Sound", 1) == 1) ? true : false;
        _music = (PlayerPrefs.GetInt("Music", 1) == 1) ? true : false;
		IsGlobalSoundsMusic = (PlayerPrefs.GetInt("SoundsMusic", 1) == 1) ? true : false;
		
		Debug.Log("Play Music: " + IsPlayMusic);

        Weapons = new List<PlayerWeapon>();

        int _weaponCount = PlayerPrefs.GetInt("Weapons");
        // A missing count reads as 0, so the list is seeded with Gun_01, with every part object of
        // its prefab listed by name.
        if(_weaponCount == 0)
        {
			GameObject _gunGO = (GameObject)Resources.Load("Weapons/Gun_01", typeof(GameObject));
			
			PlayerWeapon _playerWeapon = new PlayerWeapon();
			_playerWeapon.WeaponName = _gunGO.name;
			_playerWeapon.WeaponParts = new List<string>();

			foreach(WeaponBase.WeaponPart _part in _gunGO.GetComponent<WeaponBase>().WeaponParts)
			{
				_playerWeapon.WeaponParts.Add(_part.Object.name);
			}

			_playerWeapon.Load();
			Weapons.Add(_playerWeapon);
        }
        else
        {
            for(int i = 0; i < _weaponCount; i++)
            {
                PlayerWeapon _playerWeapon = new PlayerWeapon();
                _playerWeapon.WeaponName = PlayerPrefs.GetString("Weapon_" + i.ToString());
                _playerWeapon.Load();
                Weapons.Add(_playerWeapon);
            }
        }

        // After sorting, the alphabetically first weapon becomes current. The list always has at
        // least one entry here because an empty save is seeded above.
        Weapons.Sort((x, y) => String.Compare(x.WeaponName, y.WeaponName));
        CurrentWeapon = Weapons[0].WeaponName;

        IsLoaded = true;
    }

    public static void SaveData()
    {
        Debug.Log("Saving Data");

        PlayerPrefs.SetInt("Money", Money);
        PlayerPrefs.SetInt("Setting_Controll", (IsScreenControll) ? 1 : 0);
		PlayerPrefs.SetInt("Setting_YAxis", (IsInverseYAxis) ? 1 : 0);
        PlayerPrefs.SetFloat("Settings_Sensivity", Sensivity);
        
		PlayerPrefs.SetInt("Sound", (_sound) ? 1 : 0);
        PlayerPrefs.SetInt("Music", (_music) ? 1 : 0);
		PlayerPrefs.SetInt("SoundsMusic", (IsGlobalSoundsMusic) ? 1 : 0);

		Debug.Log("Play Music: " + IsPlayMusic);

        // Weapons are stored as a count followed by Weapon_0, Weapon_1 and so on, the same keys
        // LoadData reads.
        PlayerPrefs.SetInt("Weapons", Weapons.Count);
        for(int i = 0; i < Weapons.Count; i++)
        {
            PlayerPrefs.SetString("Weapon_" + i.ToString(), Weapons[i].WeaponName);
            Weapons[i].Save();
        }

        PlayerPrefs.Save();
    }

    public static bool HasWeapon(string _name)
    {
        // The match is an exact, case-sensitive string comparison.
        for(int i = 0; i < Weapons.Count; i++)
        {
            if(Weapons[i].WeaponName.Equals(_name))
            {
                return true;
            }
        }

        return false;
    }
}

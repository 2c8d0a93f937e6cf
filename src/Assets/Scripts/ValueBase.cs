/*
 * Upgradable stat whose level is stored in PlayerPrefs; its values are scaled by PlayerData's
 * upgrade tables.
 */
using UnityEngine;

[System.Serializable]
public class ValueBase
{
	public float BaseValue;
    public int Level;
    public string SaveKey;
    public float CostCoeff;

    /// <summary>
    /// The key is _name followed by SaveKey, and Load reads level 0 when the key is absent.
    /// </summary>
    public void Save(string _name = "")
    {
        PlayerPrefs.SetInt(_name+SaveKey, Level);
    }

    public void Load(string _name = "")
    {
        Level = PlayerPrefs.GetInt(_name+SaveKey, 0);
    }

    public float GetValueForLevel(int _level = -1)
    {
        if (_level == -1)
        {
            _level = Level;
        }
        
        return BaseValue * PlayerData.UpgradeCoeff[_level];
    }

    public float GetPrecisionForLevel(int _level = -1)
    {
        if (_level == -1)
        {
            _level = Level;
        }

        // Moves BaseValue toward 1 by a tenth of the coefficient: base 0.6 with coefficient 2
        // gives 0.6 + 0.4·0.2 = 0.68.
        return BaseValue + (1 - BaseValue) * PlayerData.UpgradeCoeff[_level] / 10;
    }

    public int GetCostValue()
    {
        // Levels above 10 cost nothing. Otherwise, CostCoeff 50 with a table cost of 75 gives
        // ceil(37.5) = 38.
        if (Level > 10)
        {
            return 0;
        }

        return Mathf.CeilToInt(CostCoeff * PlayerData.UpgradeCost[Level] / 100);
    }
}

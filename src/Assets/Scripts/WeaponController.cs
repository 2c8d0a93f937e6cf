/*
 * Persistent singleton that holds weapon prefabs loaded from the Weapons resources folder and
 * instantiates them by name. It also copies numeric game settings from parsed JSON into
 * PlayerData.
 */
using UnityEngine;

public class WeaponController : MonoBehaviourSingleton<WeaponController>
{
    public System.Collections.Generic.List<Object> WeaponDatabase;

    /// <summary>
    /// Runs from the component's context menu in the editor and replaces the whole list.
    /// </summary>
    [ContextMenu ("Find Weapons")]
    public void FindWeapons()
    {
        WeaponDatabase = new System.Collections.Generic.List<Object>();
        WeaponDatabase.AddRange (Resources.LoadAll ("Weapons/"));
    }


	public void Start ()
	{
		Object.DontDestroyOnLoad (gameObject);
	}

    public GameObject CreateWeaponByName(string _name)
    {
        GameObject go = null;

        for (int i = 0; i < WeaponDatabase.Count; i++)
        {
            // Every prefab with a matching name is instantiated and the last copy is returned; the
            // result is null when nothing matches.
            if (WeaponDatabase[i].name == _name)
            {
                go = (GameObject)Instantiate(WeaponDatabase[i]);
            }
        }

        return go;
    }


	public void DoSomethingWithTheData(LitJson.JsonData[] _data)
	{
		// Reads only the first element, so the array must not be empty, and int.Parse throws if a
		// value is not an integer.
		PlayerData.moneyForLevelInc = int.Parse (_data[0]["moneyForLevelInc"].ToString());
		PlayerData.hostageMoneyPenalty = int.Parse (_data[0]["hostageMoneyPenalty"].ToString());
		PlayerData.accuracyMoneyBonus = int.Parse (_data[0]["accuracyMoneyBonus"].ToString());
		PlayerData.enemyScores = int.Parse (_data[0]["enemyScores"].ToString());
		PlayerData.scoresForLevel = int.Parse (_data[0]["scoresForLevel"].ToString());
    }

}

/*
 * Keeps one location's scores and times for each level, reaching the current level through
 * Saves.CurrentLevelIndex. The arrays are persisted through the Saves helpers under the prefixes
 * "Location<n>" and "Location<n>Time".
 */
using UnityEngine;

public class SavesLocation
{
	private int locationIndex;
	public SavesLocation(int locationIndex)
	{
		this.locationIndex = locationIndex;
	}
	
	private int[] levelsScores = new int[Saves.LEVELS_IN_LOCATION];
	public float[] levelsTime = new float[Saves.LEVELS_IN_LOCATION];
	
	public int CurrentLevelScore
	{
		get
		{
			// CurrentLevelIndex must be below LEVELS_IN_LOCATION (21).
			return levelsScores[Saves.CurrentLevelIndex];
		}
		set
		{
			levelsScores[Saves.CurrentLevelIndex] = value;
		}
	}
	
	public float CurrentLevelTime
	{
		get
		{
			return levelsTime[Saves.CurrentLevelIndex];
		}
		set
		{
			levelsTime[Saves.CurrentLevelIndex] = value;
		}
	}
	
	public void Save()
	{
		string _keyPrefix = "Location" + locationIndex;
		Saves.SaveIntArray(_keyPrefix, ref levelsScores);
		Saves.SaveFloatArray(_keyPrefix + "Time", ref levelsTime);
	}
	
	public void Load()
	{
		string _keyPrefix = "Location" + locationIndex;
		Saves.LoadIntArray(_keyPrefix, ref levelsScores);
		Saves.LoadFloatArray(_keyPrefix + "Time", ref levelsTime);
	}
	
	public bool IsCanSubmitLocationTime()
	{
		// A time can be submitted only once the last level of the location has a positive time.
		return levelsTime.Length > 0 && levelsTime[levelsTime.Length-1] > 0;
	}
	
	public int TotalLevelsTime()
	{
		float _totalLevelsTime = 0;
		for(int i = 0; i < levelsTime.Length; i++)
		{
			_totalLevelsTime += levelsTime[i];
		}
		
		// Times of 10.6 and 20.7 add up to 31.3, which floors to 31.
		return Mathf.FloorToInt(_totalLevelsTime);
	}
}

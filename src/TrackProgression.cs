/*
 * Chooses obstacle layouts and track speed from how long the timed run has lasted. LoadLevels
 * fills four lists from JSON text resources, each value a comma-separated string of cell codes.
 * ResetProgression restarts the clock, each GetIncrementedSpeed call advances it up to
 * secondsToMax, and GetLevel draws a random layout that leans harder as time goes on. Speeds come
 * back negated to suit travel toward -z.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrackProgression
{
	private List<int[]> easyLevels;
	private List<int[]> midLevels;
	private List<int[]> hardLevels;
	private List<int[]> insaneLevels;
	
	private float playTime;
	private float currentSpeed;
	
	/// <summary>
	/// Speed rises linearly from 5 to 7 over 30 seconds of timed play and then holds at 7.
	/// </summary>
	private float startSpeed = 5;
	private float maxSpeedIncrease = 2;
	private float secondsToMax = 30;
	
	public void LoadLevels()
	{
		easyLevels = new List<int[]>();
		midLevels = new List<int[]>();
		hardLevels = new List<int[]>();
		insaneLevels = new List<int[]>();
		
		LoadLevelsIntoList("trackeasy", easyLevels);
		LoadLevelsIntoList("trackmid", midLevels);
		LoadLevelsIntoList("trackhard", hardLevels);
		LoadLevelsIntoList("trackinsane", insaneLevels);
	}
	
	void LoadLevelsIntoList(string resourceName, List<int[]> list)
	{
		TextAsset txtFile = Resources.Load(resourceName, typeof(TextAsset)) as TextAsset;
		// Each key's value becomes one layout, and the keys themselves are not used; a value of
		// "0,1,2" gives {0,1,2}.
		var dict = Json.Deserialize(txtFile.text) as Dictionary<string, object>;
		foreach (string key in dict.Keys) {
			string[] items = dict[key].ToString().Split(',');
			int[] level = new int[items.Length];
			for(int i = 0; i < items.Length; i++) {
				level[i] = Convert.ToInt32(items[i]) ;
			}
			list.Add(level);
		}
	}
	
	public void ResetProgression()
	{
		currentSpeed = startSpeed;
		playTime = 0;
	}
	
	public int[] GetLevel()
	{
		// Under 0.25 (7.5 s) only easy layouts are drawn. Under 0.5 it is 30% easy and 70% mid.
		// Under 1 it is 20% easy, 20% mid and 60% hard. Once time hits the cap it is 20% mid, 40%
		// hard and 40% insane.
		float playPercent = playTime / secondsToMax;
		
		if(playPercent < 0.25f) {
			return easyLevels[ UnityEngine.Random.Range(0, easyLevels.Count) ];
		} else if(playPercent < 0.5f) {
			int levelPercent = UnityEngine.Random.Range(0, 10);
			if(levelPercent <= 2) {
				return easyLevels[ UnityEngine.Random.Range(0, easyLevels.Count) ];
			} else {
				return midLevels[ UnityEngine.Random.Range(0, midLevels.Count) ];
			}
		} else if(playPercent < 1.0f) {
			int levelPercent = UnityEngine.Random.Range(0, 10);
			if(levelPercent <= 1) {
				return easyLevels[ UnityEngine.Random.Range(0, easyLevels.Count) ];
			} else if(levelPercent < 4) {
				return midLevels[ UnityEngine.Random.Range(0, midLevels.Count) ];
			} else {
				return hardLevels[ UnityEngine.Random.Range(0, hardLevels.Count) ];
			}
		} else {
			int levelPercent = UnityEngine.Random.Range(0, 10);
			if(levelPercent <= 1) {
				return midLevels[ UnityEngine.Random.Range(0, midLevels.Count) ];
			} else if(levelPercent < 6) {
				return hardLevels[ UnityEngine.Random.Range(0, hardLevels.Count) ];
			} else {
				return insaneLevels[ UnityEngine.Random.Range(0, insaneLevels.Count) ];
			}
		}
	}
	
	public float GetStartSpeed()
	{
		// Negated so that it can be stored straight into speed.z.
		return -startSpeed;
	}
	
	public float GetIncrementedSpeed()
	{
		// At playTime 15, speed is 5 + 2 × 15 / 30 = 6, returned as -6.
		playTime += Time.deltaTime;
		if(playTime > secondsToMax) {
			playTime = secondsToMax;
		}
		currentSpeed = startSpeed + (maxSpeedIncrease * playTime / secondsToMax);
		return -currentSpeed;
	}
}

using UnityEngine;

public static class ScoreManager {
	
	const string HIGHCOINS_KEY = "highcoins";
	const string HIGHDIST_KEY = "highdist";
	
	public static int GetHighCoins()
	{
		return ObfuscatedPrefs.GetInt(HIGHCOINS_KEY, 0);
	}
	
	public static bool SetHighCoins(int newCoins)
	{
		// The comparison is strict, so a tie returns false and leaves the flag as it was. With
		// nothing stored the read gives 0, and any positive count is a record.
		if(newCoins > GetHighCoins()) {
			ObfuscatedPrefs.SetInt(HIGHCOINS_KEY, newCoins);
			SetHighCoinsSubmitted(false);
			return true;
		}
		return false;
	}
	
	public static bool IsHighCoinsSubmitted()
	{
		// A missing key reads as the default 0, so a flag that was never set means not submitted.
		return ObfuscatedPrefs.GetInt("highcoinssubmitted") == 0 ? false : true;
	}
	
	public static void SetHighCoinsSubmitted(bool submitted)
	{
		ObfuscatedPrefs.SetInt("highcoinssubmitted", submitted ? 1 : 0);
	}
	
	public static int GetHighDistance()
	{
		return ObfuscatedPrefs.GetInt(HIGHDIST_KEY, 0);
	}
	
	public static bool SetHighDistance(int newDistance)
	{
		if(newDistance > GetHighDistance()) {
			ObfuscatedPrefs.SetInt(HIGHDIST_KEY, newDistance);
			SetHighDistanceSubmitted(false);
			return true;
		}
		return false;
	}
	
	public static bool IsHighDistanceSubmitted()
	{
		return ObfuscatedPrefs.GetInt("highdistsubmitted") == 0 ? false : true;
	}
	
	public static void SetHighDistanceSubmitted(bool submitted)
	{
		ObfuscatedPrefs.SetInt("highdistsubmitted", submitted ? 1 : 0);
	}
}

/*
 * Starts a Flurry session on Awake with the configured key. After each finished run it reports the
 * coins and distance to both the Unity analytics wrapper and a Flurry "gameplayed" event with
 * string parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class GRFlurry : MonoBehaviour
{
 

	void Awake()
	{
		FlurryAndroid.onStartSession (PlatformDefineInfo.TELRINEX_FLURRY, true, false);
	}

	public static void GamePlayedEvent(int coins, int distance)
	{
		
		UnityAnalyticsIntegration.GamePlayedEvent (coins, distance );
		
		Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
		flurryParameters.Add("coins", coins.ToString());
		flurryParameters.Add("distance", distance.ToString());

		FlurryAndroid.logEvent("gameplayed",flurryParameters, false);
	}

}

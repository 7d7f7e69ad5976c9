/*
 * Starts Unity Analytics when the object starts and reports each finished game as a "gameplayed"
 * custom event with its coins and distance.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class UnityAnalyticsIntegration : MonoBehaviour {
	// Use this for initialization
	void Start () {		
		UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_APP_ID");
	}
	
	public static void GamePlayedEvent(int coins, int distance)
	{
		// A new parameter dictionary is built for each call, so events share no state.
		Dictionary<string,object> gameParams = new Dictionary<string, object>();
		gameParams.Add("coins", coins);
		gameParams.Add("distance", distance);
		UnityAnalytics.CustomEvent("gameplayed", gameParams);
	}
}

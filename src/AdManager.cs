/*
 * Shows a full-screen interstitial from Flurry, and falls back to Chartboost once after Flurry
 * reports a failed fetch. The static flag useChartboostNext is shared between the failure handler
 * and the static DisplayFullscreenAd. GameManager calls the static cache and display methods
 * between runs.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

	static bool useChartboostNext = false;

	void Start () {
		useChartboostNext = false;
		CacheFullscreenAd ();
		ChartboostAndroid.init (PlatformDefineInfo.TELRINEX_CHARTBOOST, PlatformDefineInfo.TELRINEX_CHARTBOOST_SIG, false);
	}
	void OnEnable()
	{
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += FlurryAdFailed;

	}
	
	void OnDisable()
	{

		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= FlurryAdFailed;
	}
	
	void FlurryAdFailed( string error )
	{
		useChartboostNext = true;
		ChartboostAndroid.cacheInterstitial ("MainMenu");
	}

	public static void CacheFullscreenAd(){
		FlurryAndroid.fetchAdsForSpace ("RedBallRun Google", FlurryAdPlacement.InterstitialMainView);
	}
	public static void DisplayFullscreenAd(){
		// The fallback is one-shot: the flag clears even when no Chartboost ad is cached, so the
		// next display goes back to Flurry.
		if (useChartboostNext) {
			useChartboostNext = false;
			if(ChartboostAndroid.hasCachedInterstitial ("MainMenu")){
				ChartboostAndroid.showInterstitial ("MainMenu");
			}
		} else {
			FlurryAndroid.displayAd ("RedBallRun Google", FlurryAdPlacement.InterstitialMainView, 4000);
		}
	}
	
}

// Stand-ins for Prime31's Android plug-ins for Flurry and Chartboost (ad and analytics services). No
// ad network or service is reached from here: each call reports one line, a Flurry ad fetch fails at
// once, and Chartboost keeps which locations are cached; showing one uses it up.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {
	// GameManager.cs and MainMenu.cs open this namespace; the plug-ins report through it.
	static class Service {
		internal static void Report(string service, string call) {
			Engine.Report(service + ": " + call);
		}
	}
}

public enum FlurryAdPlacement { InterstitialMainView }

public static class FlurryAndroid {
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) {
		Prime31.Service.Report("flurry", "session started");
	}

	public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement adSize) {
		Prime31.Service.Report("flurry", "fetch ad for " + adSpace);
		FlurryAndroidManager.FailToReceiveAd("no ad network reachable");
	}

	public static void displayAd(string adSpace, FlurryAdPlacement adSize, long timeout) {
		Prime31.Service.Report("flurry", "display ad for " + adSpace);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) {
		Prime31.Service.Report("flurry", eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

public static class FlurryAndroidManager {
	public static event Action<string> spaceDidFailToReceiveAdEvent;

	internal static void FailToReceiveAd(string error) {
		if(spaceDidFailToReceiveAdEvent != null) spaceDidFailToReceiveAdEvent(error);
	}
}

public static class ChartboostAndroid {
	static readonly HashSet<string> cached = new HashSet<string>();

	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) {
		Prime31.Service.Report("chartboost", "set up");
	}

	public static void cacheInterstitial(string location) {
		cached.Add(location);
		Prime31.Service.Report("chartboost", "cache interstitial " + location);
	}

	public static bool hasCachedInterstitial(string location) {
		bool has = cached.Contains(location);
		Prime31.Service.Report("chartboost", "has interstitial " + location + ": " + has);
		return has;
	}

	public static void showInterstitial(string location) {
		Prime31.Service.Report("chartboost", cached.Remove(location) ? "show interstitial " + location : "nothing cached for " + location);
	}
}

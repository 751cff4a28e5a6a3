// Stand-in for the Chartboost Android SDK: caches ads while online, shows cached ones raising its events, logs the more-apps page.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid {
	public static event Action<string> didDismissInterstitial;
	public static event Action<string, int> didCompleteRewardedVideo;

	static HashSet<string> interstitials = new HashSet<string>(), videos = new HashSet<string>();

	public static void init(string appId, string appSignature) {
		Debug.Log("Chartboost: init " + appId + " " + appSignature);
	}

	static void Cache(HashSet<string> cache, string kind, string location) {
		bool ok = Application.internetReachability != NetworkReachability.NotReachable;
		if (ok) cache.Add(location);
		Debug.Log("Chartboost: cache " + kind + " " + location + (ok ? " -> cached" : " -> failed, offline"));
	}

	static bool Take(HashSet<string> cache, string kind, string location) {
		bool had = cache.Remove(location);
		Debug.Log("Chartboost: show " + kind + " " + location + (had ? "" : " -> nothing cached"));
		return had;
	}

	public static void cacheInterstitial(string location) {
		Cache(interstitials, "interstitial", location);
	}

	public static bool hasCachedInterstitial(string location) {
		return interstitials.Contains(location);
	}

	public static void showInterstitial(string location) {
		// The dismiss event fires at once with no ad shown; the real SDK raises it only after the
		// player closes the ad.
		if (Take(interstitials, "interstitial", location) && didDismissInterstitial != null) didDismissInterstitial(location);
	}

	public static void cacheRewardedVideo(string location) {
		Cache(videos, "rewarded video", location);
	}

	public static bool hasCachedRewardedVideo(string location) {
		return videos.Contains(location);
	}

	// A completed video rewards 5, as the AppLovin stand-in does.
	public static void showRewardedVideo(string location) {
		if (Take(videos, "rewarded video", location) && didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 5);
	}

	public static void showMoreApps(string location) {
		Debug.Log("Chartboost: more apps page " + location);
	}
}

// Stand-in for the AppLovin SDK: loads ads while online; showing one sends the listener object its events.
using UnityEngine;

public static class AppLovin {
	static string listener;
	static bool rewardedLoaded, interLoaded;
	static int preloads;

	static bool Online() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void SetSdkKey(string key) {
		Debug.Log("AppLovin: SetSdkKey " + key);
	}

	public static void SetUnityAdListener(string objectName) {
		listener = objectName;
		Debug.Log("AppLovin: SetUnityAdListener " + objectName);
	}

	public static void InitializeSdk() {
		Debug.Log("AppLovin: InitializeSdk");
	}

	public static void LoadRewardedInterstitial() {
		if (Online()) rewardedLoaded = true;
		Debug.Log("AppLovin: LoadRewardedInterstitial -> " + (rewardedLoaded ? "loaded" : "failed, offline"));
	}

	public static bool IsIncentInterstitialReady() {
		return rewardedLoaded;
	}

	public static void ShowRewardedInterstitial() {
		Debug.Log("AppLovin: ShowRewardedInterstitial" + (rewardedLoaded ? "" : " -> nothing loaded"));
		if (!rewardedLoaded) return;
		rewardedLoaded = false;
		// The reward is always 5 stars, and both events arrive at once with no ad shown; the real
		// SDK sends the reward and close events as the served ad is watched and closed.
		Send("REWARDAPPROVEDINFO|5|stars");
		Send("HIDDENREWARDED");
	}

	// Every second interstitial that gets preloaded is a video.
	public static void PreloadInterstitial() {
		if (!interLoaded && Online()) {
			interLoaded = true;
			preloads++;
		}
		Debug.Log("AppLovin: PreloadInterstitial -> " + (interLoaded ? (IsPreloadedInterstitialVideo() ? "video" : "static") : "failed, offline"));
	}

	public static bool HasPreloadedInterstitial() {
		return interLoaded;
	}

	public static bool IsPreloadedInterstitialVideo() {
		return interLoaded && preloads % 2 == 0;
	}

	public static void ShowInterstitial() {
		Debug.Log("AppLovin: ShowInterstitial" + (interLoaded ? "" : " -> nothing loaded"));
		if (!interLoaded) return;
		interLoaded = false;
		Send("HIDDENINTER");
	}

	static void Send(string ev) {
		GameObject go = listener == null ? null : GameObject.Find(listener);
		Debug.Log("AppLovin: event " + ev + (go == null ? " (no listener " + listener + ")" : ""));
		if (go != null) go.SendMessage("onAppLovinEventReceived", ev);
	}
}

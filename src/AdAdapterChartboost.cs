/*
 * Wraps the ChartboostAndroid calls behind the IADAdapter interface. Init runs from the base
 * constructor and, while offline, defers itself to the next PluginManager.OnConnectionOpened. Once
 * online it registers the dismiss and completed-video callbacks and requests a rewarded video.
 * Showing any ad saves and mutes the listener volume; the callbacks restore it and request the
 * next ad of the same kind. A completed rewarded video notifies PluginManager.ads and Gamelogic.
 */
using System;
using UnityEngine;

/// <summary>
/// Chartboost: interstitials by location ("Static", "Video"), a rewarded video at "Rewarded" and
/// the more-games page. Starts once a connection is there.
/// </summary>
public class AdAdapterChartboost : IADAdapter {
	const string REWARDED = "Rewarded";
	const string DEFAULT_INTERSTITIAL = "Static";

	/// <summary>
	/// Set only once Init has run online; until then every show and cache call returns early.
	/// </summary>
	bool initied = false;
	/// <summary>
	/// Listener volume saved when an ad starts, restored by the matching callback.
	/// </summary>
	float originalVolume;

	public AdAdapterChartboost() { }

	public override void Init() {
		// As in the AppLovin adapter: Init stays attached at most once while offline.
		PluginManager.OnConnectionOpened -= Init;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PluginManager.OnConnectionOpened += Init;
			return;
		}

		adNetwork = eAdNetwork.Chartboost;
		initied = true;
		ChartboostAndroid.init(PlatformData.ChartboostAppID, PlatformData.ChartboostAppSignature);
		ChartboostAndroid.didDismissInterstitial += OnDismissInterstitial;
		ChartboostAndroid.didCompleteRewardedVideo += OnCompleteRewardedVideo;
		CacheVideoAd();
	}

	bool IsReady() {
		return initied && Application.internetReachability != NetworkReachability.NotReachable;
	}

	public override bool IsVideoAdAvailable() {
		return IsReady() && ChartboostAndroid.hasCachedRewardedVideo(REWARDED);
	}

	public override void ShowVideoAd() {
		// With nothing cached, it asks for a video and returns without showing or firing
		// OnVideoStart.
		if (!IsVideoAdAvailable()) {
			CacheVideoAd();
			return;
		}
		if (PluginManager.ads.OnVideoStart != null)
			PluginManager.ads.OnVideoStart();

		originalVolume = AudioListener.volume;
		AudioListener.volume = 0f;
		ChartboostAndroid.showRewardedVideo(REWARDED);
	}

	public override void CacheVideoAd() {
		if (IsReady()) ChartboostAndroid.cacheRewardedVideo(REWARDED);
	}

	public override bool CacheFullscreenAd() {
		return CacheFullscreenAd(DEFAULT_INTERSTITIAL);
	}

	public override bool CacheFullscreenAd(string placement) {
		if (!IsReady()) return false;
		// True only when the location is already cached; otherwise caching is requested and false
		// is returned, so callers retry later.
		if (ChartboostAndroid.hasCachedInterstitial(placement)) return true;
		ChartboostAndroid.cacheInterstitial(placement);
		return false;
	}

	public override bool ShowFullscreenAd() {
		return ShowFullscreenAd(DEFAULT_INTERSTITIAL);
	}

	public override bool ShowFullscreenAd(string placement) {
		if (!IsReady() || !ChartboostAndroid.hasCachedInterstitial(placement)) return false;
		originalVolume = AudioListener.volume;
		AudioListener.volume = 0f;
		ChartboostAndroid.showInterstitial(placement);
		return true;
	}

	public override bool ShowMoregames() {
		if (!IsReady()) return false;
		ChartboostAndroid.showMoreApps("Default");
		return true;
	}

	/// <summary>
	/// Restores the volume and requests the same location again, so the next show can succeed.
	/// </summary>
	void OnDismissInterstitial(string location) {
		AudioListener.volume = originalVolume;
		CacheFullscreenAd(location);
	}

	void OnCompleteRewardedVideo(string location, int reward) {
		CacheVideoAd();
		AudioListener.volume = originalVolume;
		if (PluginManager.ads.OnVideoFinished != null)
			PluginManager.ads.OnVideoFinished();

		if (Gamelogic.Instance != null)
			Gamelogic.Instance.OnVideoWatched();
	}
}

/*
 * Wraps Unity Ads' rewarded video zone behind IADAdapter. Init runs from the base constructor and
 * waits for a connection the same way as the Chartboost adapter. Showing mutes the listener.
 * OnShowResult restores the saved volume for every result before it checks for a finished view.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads: the rewarded video at "rewardedVideoZone". Starts once a connection is there.
/// </summary>
public class AdAdapterUnityAds : IADAdapter {
	const string ZONE = "rewardedVideoZone";

	bool initied = false;
	float originalVolume;

	public AdAdapterUnityAds() { }

	public override void Init() {
		PluginManager.OnConnectionOpened -= Init;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PluginManager.OnConnectionOpened += Init;
			return;
		}

		adNetwork = eAdNetwork.UnityAds;
		initied = true;
		Advertisement.Initialize(PlatformData.UnityAdAppID);
	}

	public override bool IsVideoAdAvailable() {
		return initied && Application.internetReachability != NetworkReachability.NotReachable && Advertisement.isReady(ZONE);
	}

	public override void ShowVideoAd() {
		// Unlike the Chartboost adapter, it makes no caching request here when the zone isn't
		// ready.
		if (!IsVideoAdAvailable()) return;
		if (PluginManager.ads.OnVideoStart != null)
			PluginManager.ads.OnVideoStart();

		originalVolume = AudioListener.volume;
		AudioListener.volume = 0f;
		ShowOptions options = new ShowOptions();
		options.resultCallback = OnShowResult;
		Advertisement.Show(ZONE, options);
	}

	void OnShowResult(ShowResult result) {
		AudioListener.volume = originalVolume;
		// Only a video watched to the end earns the reward.
		if (result != ShowResult.Finished) return;

		if (PluginManager.ads.OnVideoFinished != null)
			PluginManager.ads.OnVideoFinished();

		if (Gamelogic.Instance != null)
			Gamelogic.Instance.OnVideoWatched();
	}
}

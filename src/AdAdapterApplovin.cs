/*
 * Wraps the AppLovin SDK behind the IADAdapter interface. Init waits for a connection, then sets
 * up the SDK and starts loading a rewarded video. Each show call saves AudioListener.volume in
 * originalVolume and mutes it. OnAppLovinEventReceived puts the volume back and requests the next
 * ad when the SDK reports that the ad was hidden. The initied flag gates most video and
 * interstitial calls.
 */
using System;
using UnityEngine;


public class AdAdapterApplovin : IADAdapter 
{

	/// <summary>
	/// Set only once Init gets past the connection check; until then availability checks report
	/// false and show or cache calls return early.
	/// </summary>
	bool initied = false;
	
	/// <summary>
	/// Shared by rewarded and interstitial shows; the HIDDENREWARDED or HIDDENINTER event restores
	/// it.
	/// </summary>
	float originalVolume;


	public AdAdapterApplovin() { }

	public override void Init()
	{
        // Removing first means a retried Init never stays subscribed twice, and the retry stops
        // once setup proceeds.
        PluginManager.OnConnectionOpened -= Init;

        			
		if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Retry when a connection opens; initied stays false in the meantime.
            PluginManager.OnConnectionOpened += Init;
            return;
        }

		
		adNetwork = eAdNetwork.AppLovin;

        initied = true;
        AppLovin.SetSdkKey(PlatformData.AppLovin_SdkKey);
        AppLovin.SetUnityAdListener("AppLovinEventListener");
        AppLovin.InitializeSdk();
		
		// SDK events drive audio restoring and re-caching.
		AppLovinEventListener.OnAppLovinEventReceived += OnAppLovinEventReceived;
		CacheVideoAd();
		CacheMoregames();
	}


	public override bool IsVideoAdAvailable()
	{
        if (!initied) return false;

		if (Application.internetReachability == NetworkReachability.NotReachable)
			return false;

		return AppLovin.IsIncentInterstitialReady();
	}
	
	public override bool IsImpressionVisible()
	{
		return false;
	}
	
	public override void ShowVideoAd()
	{
        if (Application.internetReachability == NetworkReachability.NotReachable || !initied || !AppLovin.IsIncentInterstitialReady()) return;

		if(PluginManager.ads.OnVideoStart !=null)
			PluginManager.ads.OnVideoStart();

		originalVolume = AudioListener.volume;
		AudioListener.volume = 0f;
		AppLovin.ShowRewardedInterstitial();
	}
	
	public override void CacheVideoAd()
	{
        if (Application.internetReachability == NetworkReachability.NotReachable || !initied) return;

		AppLovin.LoadRewardedInterstitial();
	}
	
	public override bool IsOfferwallAvailable()
	{
		return false;
	}
	
	public override void ShowOfferwall()
	{
	}
	
	
	public override bool CacheFullscreenAd()
	{		
		// Returns true only when an interstitial is already loaded; otherwise it starts a preload
		// and reports false for this call.
		if(AppLovin.HasPreloadedInterstitial())
			return true;	
		
		AppLovin.PreloadInterstitial();
		return false;
	}

	public override bool CacheMoregames()
	{
		return false;
	}
	
	public override bool ShowFullscreenAd()
	{	
		if (!initied || !AppLovin.HasPreloadedInterstitial()) return false;

		originalVolume = AudioListener.volume;
		AudioListener.volume = 0f;
		AppLovin.ShowInterstitial();
		return true;
	}


	public override bool ShowFullscreenAd(string placement)
	{
		if (!initied || !AppLovin.HasPreloadedInterstitial()) return false;

		originalVolume = AudioListener.volume;
		AudioListener.volume = 0f;
		AppLovin.ShowInterstitial();
		return true;
	}



    public override bool ShowMoregames()
	{
		return true;
	}
	
	public void OnAppLovinEventReceived(string ev)
	{
		Debug.Log("ccc- onAppLovinEventReceived - 1 - " + ev);
		
		// Events are matched by substring with pipe-separated fields, so
		// "REWARDAPPROVEDINFO|10|coins" gives amount 10 and name coins.
		if (ev.Contains("REWARDAPPROVEDINFO"))
		{
			char[] splitter = { '|' };
			string[] substrings = ev.Split(splitter);
			
			double amount = double.Parse(substrings[1]);
			string name = substrings[2];
			
			CacheVideoAd();
		}		
		else if (ev.Contains("VIDEOSTOPPED"))
		{
		}

        else if (ev.Contains("LOADEDREWARDED"))
		{
		}
		else if (ev.Contains("LOADREWARDEDFAILED"))
		{
		}
		else if (ev.Contains("HIDDENREWARDED"))
		{
			// Requests the next rewarded video, restores the volume saved in ShowVideoAd, then
			// notifies listeners.
			CacheVideoAd();
			AudioListener.volume = originalVolume;
			if(PluginManager.ads.OnVideoFinished !=null)
				PluginManager.ads.OnVideoFinished();
			
			if (Gamelogic.Instance != null)
				Gamelogic.Instance.OnVideoWatched();
		}

        else if (ev.Contains("HIDDENINTER"))
		{
			CacheFullscreenAd();
			AudioListener.volume = originalVolume;
		}
	}

}

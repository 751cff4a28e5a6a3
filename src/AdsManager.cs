/*
 * Maps each eAdNetwork to one adapter, built in the constructor. Because each adapter's
 * constructor runs Init, creating an AdsManager starts all three networks. Every public method
 * looks the adapter up through Get and forwards the call. When Get logs and returns null, the
 * method does nothing or returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one adapter per ad network and forwards each call to the named network's adapter. An
/// unknown network logs and does nothing.
/// </summary>
public class AdsManager {
	/// <summary>
	/// The adapters invoke these through PluginManager.ads, so they fire only on the manager stored
	/// there.
	/// </summary>
	public Action OnVideoStart;
	public Action OnVideoFinished;

	Dictionary<eAdNetwork, IADAdapter> adapters = new Dictionary<eAdNetwork, IADAdapter>();

	public AdsManager() {
		adapters[eAdNetwork.AppLovin] = new AdAdapterApplovin();
		adapters[eAdNetwork.Chartboost] = new AdAdapterChartboost();
		adapters[eAdNetwork.UnityAds] = new AdAdapterUnityAds();
	}

	IADAdapter Get(eAdNetwork network) {
		IADAdapter adapter;
		// AppLovin, Chartboost and UnityAds are registered; any other value falls through to the
		// log.
		if (adapters.TryGetValue(network, out adapter)) return adapter;
		Debug.Log("There is no ad adapter for " + network + "!");
		return null;
	}

	public void CacheFullscreenAd(eAdNetwork network) {
		IADAdapter a = Get(network);
		if (a != null) a.CacheFullscreenAd();
	}

	public void CacheFullscreenAd(eAdNetwork network, string placement) {
		IADAdapter a = Get(network);
		if (a != null) a.CacheFullscreenAd(placement);
	}

	public void ShowFullscreenAd(eAdNetwork network) {
		IADAdapter a = Get(network);
		if (a != null) a.ShowFullscreenAd();
	}

	public void ShowFullscreenAd(eAdNetwork network, string placement) {
		IADAdapter a = Get(network);
		if (a != null) a.ShowFullscreenAd(placement);
	}

	public void ShowVideoAd(eAdNetwork network) {
		IADAdapter a = Get(network);
		if (a != null) a.ShowVideoAd();
	}

	public bool IsVideoAdAvailable(eAdNetwork network) {
		IADAdapter a = Get(network);
		return a != null && a.IsVideoAdAvailable();
	}

	public void ShowMoreGames(eAdNetwork network) {
		IADAdapter a = Get(network);
		if (a != null) a.ShowMoregames();
	}
}

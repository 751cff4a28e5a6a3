using System;
using UnityEngine;

/// <summary>
/// Lives for the whole run: sets up the plugin managers in code, so a blank prefab holding only
/// this component is enough, and tells the adapters waiting for a connection when one opens.
/// </summary>
public class PluginManager : MonoBehaviour {
	public static AdsManager ads;
	public static IAPManager iap;
	public static SocialManager social;
	public static IAnalyticsAdapter analytics;
	public static CoreManager core;

	public static event Action OnConnectionOpened;

	NetworkReachability reachability;

	void Awake() {
		DontDestroyOnLoad(gameObject);
		reachability = Application.internetReachability;

		// The AppLovin adapter names this object as its SDK listener, so it must exist first.
		GameObject listener = new GameObject("AppLovinEventListener", typeof(AppLovinEventListener));
		DontDestroyOnLoad(listener);
		GameObject web = new GameObject("WebRequestHandler", typeof(WebRequestHandler));
		DontDestroyOnLoad(web);

		analytics = new AnalyticsAdapterEditor();
#if UNITY_ANDROID
		core = new CoreManager(new CoreAdapterAndroid());
#else
		core = new CoreManager(new CoreAdapterEditor());
#endif
		ads = new AdsManager();
		iap = new IAPManager();
		social = new SocialManager();
	}

	void Update() {
		NetworkReachability now = Application.internetReachability;
		if (reachability == NetworkReachability.NotReachable && now != NetworkReachability.NotReachable) {
			Debug.Log("PluginManager: connection opened");
			if (OnConnectionOpened != null) OnConnectionOpened();
		}
		reachability = now;
	}
}

// Stand-in for Unity Ads: ready once initialized and online; Show reports its result to the callback.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static string game;

		public static void Initialize(string gameId) {
			game = gameId;
			Debug.Log("UnityAds: Initialize " + gameId);
		}

		/// <summary>
		/// Ignores placementId, so every placement reads as ready once initialized and online;
		/// Unity Ads tracks readiness per placement.
		/// </summary>
		public static bool isReady(string placementId) {
			return game != null && Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void Show(string placementId, ShowOptions options = null) {
			ShowResult result = isReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("UnityAds: Show " + placementId + " -> " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}

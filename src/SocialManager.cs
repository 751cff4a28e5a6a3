using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Google Play Services sign-in, achievements and leaderboards, by the ids in PlatformData. Signs
/// in when created; nothing is reported while signed out.
/// </summary>
public class SocialManager {
	public event Action<eSocialAdapter> OnLoggedIn;

	// Progress known to the service, so lower progress is not sent again.
	Dictionary<string, double> achievements = new Dictionary<string, double>();

	public SocialManager() {
		PlayServices.SignIn(OnSignIn);
	}

	void OnSignIn(bool success) {
		if (!success) {
			Debug.Log("Social: sign-in failed");
			return;
		}
		LoadAchievements();
		if (OnLoggedIn != null) OnLoggedIn(eSocialAdapter.GooglePlayServices);
	}

	public bool IsLoggedIn() {
		return PlayServices.SignedIn;
	}

	public bool IsLoggedIn(eSocialAdapter adapter) {
		return adapter == eSocialAdapter.GooglePlayServices && PlayServices.SignedIn;
	}

	/// <summary>
	/// The signed-in player's id, empty while signed out.
	/// </summary>
	public string GetID() {
		return IsLoggedIn() ? PlayServices.PlayerId : string.Empty;
	}

	public UserData GetMe() {
		if (!IsLoggedIn()) return null;
		UserData me = new UserData();
		me.name = PlayServices.PlayerName;
		return me;
	}

	public void LoadAchievements() {
		if (!IsLoggedIn()) return;
		achievements = new Dictionary<string, double>(PlayServices.Achievements);
	}

	public void ReportAchievement(eAchievement achievement, float percent) {
		if (!IsLoggedIn() || !PlatformData.EnableAchievements) return;
		string id = PlatformData.Achievements[(int)achievement];
		double progress = Mathf.Clamp(percent, 0f, 100f);
		double known;
		if (achievements.TryGetValue(id, out known) && known >= progress) return;
		achievements[id] = progress;
		PlayServices.ReportProgress(id, progress, ok => {
			if (!ok) Debug.Log("Social: reporting " + achievement + " failed");
		});
	}

	public void SubmitScore(eSocialAdapter adapter, eLeaderboard leaderboard, int score) {
		if (!IsLoggedIn(adapter) || !PlatformData.EnableLeaderboards) return;
		PlayServices.ReportScore(score, PlatformData.Leaderboards[(int)leaderboard], ok => {
			if (!ok) Debug.Log("Social: submitting " + score + " to " + leaderboard + " failed");
		});
	}

	public void SubmitScore(eLeaderboard leaderboard, int score) {
		SubmitScore(eSocialAdapter.GooglePlayServices, leaderboard, score);
	}

	public void ShowLeaderboards(eSocialAdapter adapter) {
		Show(adapter, PlayServices.ShowLeaderboardUI);
	}

	public void ShowAchievements(eSocialAdapter adapter) {
		Show(adapter, PlayServices.ShowAchievementsUI);
	}

	// Signed out, the screen asks for sign-in first, as Play Services does.
	void Show(eSocialAdapter adapter, Action screen) {
		if (adapter != eSocialAdapter.GooglePlayServices) {
			Debug.Log("There is no social adapter for " + adapter + "!");
		} else if (IsLoggedIn()) {
			screen();
		} else {
			PlayServices.SignIn(ok => {
				OnSignIn(ok);
				if (ok) screen();
			});
		}
	}
}

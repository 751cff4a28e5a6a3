// Stand-in for the Play Games sign-in service: a local player named by the setting PLAYER_NAME; records achievements and scores, logs its screens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PlayServices {
	// Unset gives "Player"; set but empty makes sign-in fail. Tests may assign it.
	public static string PlayerName = Environment.GetEnvironmentVariable("PLAYER_NAME") ?? "Player";
	public static bool SignedIn;
	public static string PlayerId;
	public static Dictionary<string, double> Achievements = new Dictionary<string, double>();
	public static Dictionary<string, long> Scores = new Dictionary<string, long>();

	/// <summary>
	/// Sign-in is immediate, with no sign-in screen, and succeeds whenever PlayerName is non-empty;
	/// real Play Games sign-in can also fail or be cancelled by the player.
	/// </summary>
	public static void SignIn(Action<bool> done) {
		SignedIn = !string.IsNullOrEmpty(PlayerName);
		PlayerId = SignedIn ? "local:" + PlayerName : null;
		Debug.Log("PlayServices: SignIn " + (SignedIn ? PlayerId : "failed, no player name"));
		if (done != null) done(SignedIn);
	}

	public static void SignOut() {
		SignedIn = false;
		PlayerId = null;
		Debug.Log("PlayServices: SignOut");
	}

	public static void ReportProgress(string achievementId, double percent, Action<bool> done) {
		if (SignedIn) {
			double had;
			Achievements[achievementId] = Achievements.TryGetValue(achievementId, out had) ? Math.Max(had, percent) : percent;
		}
		Debug.Log("PlayServices: ReportProgress " + achievementId + " " + percent + (SignedIn ? "" : " -> signed out"));
		if (done != null) done(SignedIn);
	}

	public static void ReportScore(long score, string leaderboardId, Action<bool> done) {
		if (SignedIn) {
			long had;
			Scores[leaderboardId] = Scores.TryGetValue(leaderboardId, out had) ? Math.Max(had, score) : score;
		}
		Debug.Log("PlayServices: ReportScore " + leaderboardId + " " + score + (SignedIn ? "" : " -> signed out"));
		if (done != null) done(SignedIn);
	}

	public static void ShowLeaderboardUI() {
		Debug.Log("PlayServices: leaderboards screen " + (SignedIn ? string.Join(", ", Scores.Select(p => p.Key + "=" + p.Value)) : "(signed out)"));
	}

	public static void ShowAchievementsUI() {
		Debug.Log("PlayServices: achievements screen " + (SignedIn ? string.Join(", ", Achievements.Select(p => p.Key + "=" + p.Value + "%")) : "(signed out)"));
	}
}

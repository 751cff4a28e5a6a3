// The weekly tournament, share, sound, play services, back, deep links, pause, more games and the
// offline start, and the service rules they rest on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Each Fact passes its body's name to Play.Isolated; the bodies share the helpers below, and most
/// start from the menu through Menu.
/// </summary>
public class ServiceTests {
	/// <summary>
	/// Stands in for the core adapter and records each SaveCloudData call as "save " plus its data,
	/// so CoreBody can tell which saves got past CoreManager.
	/// </summary>
	class Core : ICoreAdapter {
		public List<string> calls = new List<string>();
		public override void SaveCloudData(string data) { calls.Add("save " + data); }
	}

	/// <summary>
	/// Records only the event type from both TrackEvent overloads, dropping parameters and the
	/// timed flag, so PauseBody can compare the exact sequence of events.
	/// </summary>
	class Track : IAnalyticsAdapter {
		public List<eEvent> events = new List<eEvent>();
		public override void TrackEvent(eEvent e, bool timed = false) { events.Add(e); }
		public override void TrackEvent(eEvent e, Dictionary<string, string> par, bool timed = false) { events.Add(e); }
	}

	/// <summary>
	/// Polls up to 50 times, each pass sleeping 100 ms of real time and then advancing the game 0.5
	/// s, so it allows about 5 s of wall clock and 25 s of game time; the final assert fails the
	/// test if the condition is still false.
	/// </summary>
	static void Until(Func<bool> done) {
		for (int i = 0; i < 50 && !done(); i++) {
			Thread.Sleep(100);
			Play.Do("wait 0.5");
		}
		Assert.True(done());
	}

	/// <summary>
	/// Binding to port 0 lets the OS pick a free loopback port; the listener is stopped before
	/// returning, so the URL names a port with no listener from this code and requests to it fail
	/// to connect.
	/// </summary>
	static string ClosedPort() {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	/// <summary>
	/// Tut5 is set first because with it at 0 tapping play opens the how-to-play loop instead of a
	/// round.
	/// </summary>
	static void Menu() {
		PlayerPrefs.SetInt("Tut5", 1);
		Play.ToMenu();
	}

	// A run's score is listed with its reward, hint and refresh work; after the period (a rival now leads) last period's rank 1 gives its popup and stars.
	[Fact] public void WeeklyTournament() => Play.Isolated(typeof(ServiceTests), nameof(WeeklyBody));
	static void WeeklyBody() {
		// The previous value is kept so the finally block restores it even when an assert throws;
		// a 5-second period lets the test pass into a new period mid-run.
		string had = Environment.GetEnvironmentVariable("LEADERBOARD_PERIOD_SECONDS");
		Environment.SetEnvironmentVariable("LEADERBOARD_PERIOD_SECONDS", "5");
		try {
			// Started here so the sleep further down can top up the real time to 5.2 s, just past
			// the 5-second period.
			Stopwatch clock = Stopwatch.StartNew();
			Menu();
			Play.Do("tap btnPlay", "wait 3");
			Play.Throw();
			Play.Throw(2.5f);
			// The second throw ends the run, and the wait lets the continue offer lapse so the
			// state reaches results.
			Play.Do("wait 8");
			int score = Gamelogic.Instance.gameMode.GetScore();
			Assert.Equal(Gamelogic.eState.results, Gamelogic.Instance.state);
			// The weekly highscore comes back from the server asynchronously, so it is polled
			// rather than read once.
			Until(() => Gamelogic.Instance.GetMyWeeklyHighScore() == score);
			GUI_Menu m = GUI_Menu.Instance;
			Play.Do("tap btnWeeklyRanking", "wait 1.5");
			Assert.True(Play.Shown("weeklyHasInternet"));
			// A single entry is listed: rank 1, the player's name, the run's score and reward 50,
			// the rank-1 value GetWeeklyRankingReward gives.
			Assert.Equal(new[] { "1", "Player", score + "", "50" }, new[] { m.weeklyDatas[0].textRank.text, m.weeklyDatas[0].textName.text, m.weeklyDatas[0].textScore.text, m.weeklyDatas[0].textReward.text });
			Assert.False(m.weeklyDatas[1].gameObject.activeSelf);
			Assert.Equal("Player", m.weeklyDataFirst.textName.text);
			Assert.Equal("23h  59m", m.textWeeklyTime.text);
			// The hint rests at x -55 and slides to 1400 after the tap.
			Assert.Equal(-55, m.textWeeklyHint.localPosition.x);
			Play.Do("tap btnWeeklyHint", "wait 0.5");
			Assert.Equal(1400, m.textWeeklyHint.localPosition.x);
			// Math.Max keeps the sleep at zero if more than 5.2 s have already gone by.
			Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, 5.2 - clock.Elapsed.TotalSeconds)));
			// A score of 999 for another player is posted straight to the example server in the
			// new period, so after refresh the rival leads while the player's last-period rank is
			// still 1.
			new HttpClient().PostAsync(Example.Server.Url, new FormUrlEncodedContent(new Dictionary<string, string> { { "cmd", "1002" }, { "gcId", "local:Rival" }, { "score", "999" }, { "name", "Rival" } })).Wait();
			// Read before the refresh so the +50 check at the end is relative to whatever the run
			// had already earned.
			int stars = Gamelogic.Instance.GetStars();
			Play.Do("tap btnWeeklyRefresh");
			Assert.True(m.textWeeklyRefresh.activeSelf);
			// weeklyRanking stays 0 until last period's result arrives, so polling for a positive
			// value waits for that reply.
			Until(() => Gamelogic.Instance.weeklyRanking > 0);
			Assert.Equal(1, Gamelogic.Instance.weeklyRanking);
			Assert.Equal("Rival", m.weeklyDataFirst.textName.text);
			Assert.Equal("1", m.lastWeekData.textRank.text);
			Assert.Equal("50", m.textLastWeekReward.text);
			// Closing and reopening the panel is what shows the reward popup; the stars are
			// credited by then.
			Play.Do("tap btnWeeklyBack", "wait 1.5", "tap btnWeeklyRanking", "wait 2");
			Assert.True(Play.Shown("GUI_WeeklyRankingRewardPopup"));
			Assert.Equal("#1", Play.Text("weeklyRankingRewardPopup_rank"));
			Assert.Equal("50", Play.Text("weeklyRankingRewardPopup_reward"));
			Assert.Equal(stars + 50, Gamelogic.Instance.GetStars());
			Assert.Empty(EngineHost.Exceptions);
		} finally {
			Environment.SetEnvironmentVariable("LEADERBOARD_PERIOD_SECONDS", had);
		}
	}

	// The weekly tournament's other states: signed out, then offline.
	[Fact] public void WeeklySignedOutOrOffline() => Play.Isolated(typeof(ServiceTests), nameof(WeeklyStatesBody));
	static void WeeklyStatesBody() {
		// An empty player name counts as signed out, which selects the no-social state.
		PlayServices.PlayerName = "";
		Menu();
		Play.Do("tap btnWeeklyRanking", "wait 1.5");
		Assert.True(Play.Shown("weeklyNoSocial"));
		Assert.False(Play.Shown("weeklyHasInternet"));
		Assert.Equal("Log in to Play Services to participate!", Play.Text("textNoSocial"));
		// The connection is cut only after the signed-out check, so the reopened panel shows the
		// offline state and hides the signed-out one.
		Play.Do("tap btnWeeklyBack", "wait 1.5", "net off", "tap btnWeeklyRanking", "wait 1.5");
		Assert.True(Play.Shown("weeklyNoInternet"));
		Assert.False(Play.Shown("weeklyNoSocial"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// The share text with the highscore goes to the Android plugin; like tries fb:// and opens the http page.
	[Fact] public void ShareAndLike() => Play.Isolated(typeof(ServiceTests), nameof(ShareBody));
	static void ShareBody() {
		// A stored highscore of 42 must appear in the share text.
		PlayerPrefs.SetInt("Sc", 42);
		Menu();
		Play.Do("tap btnShare");
		Assert.Contains(Play.Log, l => l.StartsWith("AndroidJava ") && l.Contains(".shareTextToFacebook(") && l.Contains("I've reached a score of 42 in #"));
		Play.Do("tap btnLike");
		// The URL is logged some time after the tap, so it is polled for.
		Until(() => Play.Logged("OpenURL: "));
		Assert.Contains("OpenURL: http://www.facebook.com/100000000000000", Play.Log);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Sound off stores the setting, stops the music and plays no effect; on again restarts both.
	[Fact] public void SoundOnOff() => Play.Isolated(typeof(ServiceTests), nameof(SoundBody));
	static void SoundBody() {
		Menu();
		AudioSource music = Gamelogic.Instance.music;
		// Each playing effect is a child of the SoundManager, so the child count shows whether a
		// tap played anything.
		Transform sounds = SoundManager.Instance.transform;
		Assert.True(music.isPlaying);
		Play.Do("tap btnSoundOn");
		Assert.Equal(0, PlayerPrefs.GetInt("OptS"));
		Assert.False(music.isPlaying);
		Assert.True(Play.Shown("btnSoundOff"));
		Play.Do("tap btnShop");
		Assert.Equal(0, sounds.childCount);
		// Back closes the shop before sound is turned on again, so the next shop tap is the first
		// effect with sound on.
		Play.Do("wait 1.5", "back", "wait 1.5", "tap btnSoundOff");
		Assert.Equal(1, PlayerPrefs.GetInt("OptS"));
		Assert.True(music.isPlaying);
		Play.Do("tap btnShop");
		// The newest child is the effect for the shop tap just made.
		Assert.True(sounds.GetChild(sounds.childCount - 1).GetComponent<AudioSource>().isPlaying);
		// Play returns the effect object; its clip must come from the matching array for its kind.
		Assert.Contains(SoundManager.Instance.Play(SoundManager.eSfx.InCirclePerfect).GetComponent<AudioSource>().clip, SoundManager.Instance.inCircle);
		Assert.Contains(SoundManager.Instance.Play(SoundManager.eSfx.OutCirclePerfect).GetComponent<AudioSource>().clip, SoundManager.Instance.outCircle);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The Play Services popup opens the leaderboards and achievements screens; a round reports its progress.
	[Fact] public void PlayServicesScreens() => Play.Isolated(typeof(ServiceTests), nameof(PlayServicesBody));
	static void PlayServicesBody() {
		PlayerPrefs.SetInt("Sc", 7);
		Menu();
		Play.Do("tap btnPlay", "wait 3");
		// Starting one round already reports 10 for this achievement.
		Assert.Equal(10, PlayServices.Achievements[PlatformData.Achievements[(int)eAchievement.CasualPlayer]]);
		Play.Throw(2.5f);
		Play.Do("wait 8", "tap btnLeaderboardGP", "wait 1.5");
		Assert.True(Play.Shown("GUI_PlayservicesPopup"));
		Play.Do("tap btnGPLeaderbord", "tap btnGPAchievements");
		// The screen log carries each id with its value, here the stored highscore 7.
		Assert.True(Play.Logged("PlayServices: leaderboards screen YOUR_LEADERBOARD_ID_HISCORE=7"));
		Assert.True(Play.Logged("PlayServices: achievements screen ") && Play.Logged(PlatformData.Achievements[(int)eAchievement.CasualPlayer] + "=10%"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Back closes the topmost panel; on the bare menu it asks to quit, and quitting ends the program.
	[Fact] public void BackAndQuit() => Play.Isolated(typeof(ServiceTests), nameof(BackBody));
	static void BackBody() {
		Menu();
		Play.Do("tap btnShop", "wait 1.5", "tap btnShopPack0", "wait 1.5");
		Assert.True(Play.Shown("GUI_StarRewardPopup"));
		Play.Do("back", "wait 1.5");
		Assert.False(Play.Shown("GUI_StarRewardPopup"));
		Assert.True(Play.Shown("GUI_Shop"));
		Play.Do("back", "wait 1.5");
		Assert.False(Play.Shown("GUI_Shop"));
		Assert.False(Play.Shown("GUI_QuitPopup"));
		Play.Do("back", "wait 1.5");
		Assert.True(Play.Shown("GUI_QuitPopup"));
		// Example.Run answers true while the program keeps running and false once it ends, so the
		// two calls tell cancelling from quitting.
		Assert.True(Example.Run("tap btnQuitBack", TextWriter.Null));
		Play.Do("wait 1.5", "back", "wait 1.5");
		Assert.False(Example.Run("tap btnQuitSelect", TextWriter.Null));
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Deep links share, show more games, open the shop and start a round.
	[Fact] public void DeepLinks() => Play.Isolated(typeof(ServiceTests), nameof(DeepLinksBody));
	static void DeepLinksBody() {
		Menu();
		Play.Do("link app://fbpost");
		Assert.True(Play.Logged("MainActivity.shareTextToFacebook("));
		Play.Do("link app://moregames");
		Assert.True(Play.Logged("Chartboost: more apps page"));
		Play.Do("link app://shop", "wait 2");
		Assert.True(Play.Shown("GUI_Shop"));
		Play.Do("link app://ingame", "wait 3");
		Assert.Equal(Gamelogic.eState.ingame, Gamelogic.Instance.state);
		Assert.False(Play.Shown("GUI_Shop"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Pausing saves mission progress and ball choice, schedules the daily-reward notification on the device, tells analytics; resuming measures a session.
	[Fact] public void PauseAndResume() => Play.Isolated(typeof(ServiceTests), nameof(PauseBody));
	static void PauseBody() {
		Menu();
		Play.Do("tap btnPlay", "wait 3");
		Play.Throw();
		// Both keys are removed so values read after the pause were written by it; the default 9
		// tells a missing key from a stored one.
		PlayerPrefs.DeleteKey("msnpr");
		PlayerPrefs.DeleteKey("CBI");
		Track track = new Track();
		// The recorder is swapped in just before the pause, so only pause and resume events are
		// seen.
		PluginManager.analytics = track;
		int sessions = MATSDK.MATBinding.SessionsMeasured;
		Play.Do("pause");
		// Seconds from now until 09:00 tomorrow: a day minus seconds since midnight plus nine
		// hours; at 20:00 that is 86400 − 72000 + 32400 = 46800 s.
		double nineAm = 86400 - (DateTime.Now - DateTime.Now.Date).TotalSeconds + 32400;
		Assert.Equal(Gamelogic.Instance.MissionSystem.GetCurrentMissionProgress(), PlayerPrefs.GetFloat("msnpr", 9));
		Assert.NotEqual(0, PlayerPrefs.GetFloat("msnpr"));
		Assert.Equal(-1, PlayerPrefs.GetInt("CBI", 9));
		// Single requires exactly one scheduling call; the pattern checks the message and the
		// daily repeat and captures the delay.
		Match n = Regex.Match(Play.Log.Single(l => l.Contains(".scheduleNotification(")), @"^AndroidJava \S+\.scheduleNotification\((\d+), ""Your daily reward is ready\. Come collect it!"", 86400\)$");
		// The window allows a few seconds between scheduling and computing the expected delay.
		Assert.InRange(long.Parse(n.Groups[1].Value), nineAm - 5, nineAm + 1);
		Assert.Equal(new List<eEvent> { eEvent.AppToBackground }, track.events);
		// The session count must not move on pause, only on resume.
		Assert.Equal(sessions, MATSDK.MATBinding.SessionsMeasured);
		Play.Do("resume");
		Assert.Equal(eEvent.AppFromBackground, track.events[1]);
		Assert.Equal(sessions + 1, MATSDK.MATBinding.SessionsMeasured);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The more-games button shows Chartboost's page.
	[Fact] public void MoreGames() => Play.Isolated(typeof(ServiceTests), nameof(MoreGamesBody));
	static void MoreGamesBody() {
		Menu();
		Play.Do("tap btnMoreGames");
		Assert.True(Play.Logged("Chartboost: more apps page Default"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Started offline, no ad network is initialised until the connection opens.
	[Fact] public void OfflineStart() => Play.Isolated(typeof(ServiceTests), nameof(OfflineBody));
	static void OfflineBody() {
		PlayerPrefs.SetInt("Tut5", 1);
		// Seven seconds covers the splash sequence seen in the start test, so any start-up init
		// would have run by now.
		Play.Start("net off", "wait 7");
		string[] inits = { "AppLovin: InitializeSdk", "Chartboost: init", "UnityAds: Initialize" };
		foreach (string s in inits) {
			Assert.False(Play.Logged(s));
		}
		// No video is reported available before the network initialises.
		Assert.False(PluginManager.ads.IsVideoAdAvailable(eAdNetwork.AppLovin));
		// An interstitial asked for before init shows nothing, so the sound is not muted.
		PluginManager.ads.ShowFullscreenAd(eAdNetwork.AppLovin);
		Assert.Equal(1f, AudioListener.volume);
		// Reconnecting starts each ad SDK within half a second.
		Play.Do("net on", "wait 0.5");
		Assert.True(Play.Logged("PluginManager: connection opened"));
		foreach (string s in inits) {
			Assert.True(Play.Logged(s));
		}
		Assert.True(PluginManager.ads.IsVideoAdAvailable(eAdNetwork.AppLovin));
		Assert.True(PluginManager.ads.IsVideoAdAvailable(eAdNetwork.Chartboost));
		Assert.Empty(EngineHost.Exceptions);
	}

	// CoreManager: without an adapter every call logs and answers null / empty / false; cloud saving off returns before the adapter.
	[Fact] public void CoreManagerFallbacks() => Play.Isolated(typeof(ServiceTests), nameof(CoreBody));
	static void CoreBody() {
		List<string> log = new List<string>();
		// Log lines are captured in a list so the calls can be counted.
		EngineHost.Log = log.Add;
		// Nine calls follow, six actions and three queries, and each must log the same message
		// once.
		CoreManager none = new CoreManager(null);
		none.ReviewNow();
		none.AskForReview(1, 0, 0, "", "");
		none.LoadCloudData();
		none.SaveCloudData("d");
		none.RegisterPushnotification();
		none.SendLocalNotification(1, "m", CoreManager.eNotificationRepeatInterval.Day);
		Assert.Null(none.GetCloudData());
		Assert.Equal("", none.GetStoreLink());
		Assert.False(none.IsCracked());
		Assert.Equal(Enumerable.Repeat("There is no coreAdapter attached!", 9), log);
		Core core = new Core();
		CoreManager with = new CoreManager(core);
		with.SaveCloudData("a");
		// With cloud saving disabled, "b" never reaches the adapter and "c" adds no log line, so
		// the setting is checked before the adapter.
		PlayerPrefs.SetInt("CloudEnabled", 0);
		with.SaveCloudData("b");
		none.SaveCloudData("c");
		Assert.Equal(new List<string> { "save a" }, core.calls);
		Assert.Equal(9, log.Count);
	}

	// Gamelogic.GetWeeklyRankingReward: the reward of each rank band.
	[Fact] public void WeeklyRankingRewards() => Play.Isolated(typeof(ServiceTests), nameof(RewardsBody));
	static void RewardsBody() {
		GameObject go = new GameObject();
		// The object is inactive before AddComponent, so Unity does not run Gamelogic's Awake and
		// the reward method is tested on its own.
		go.SetActive(false);
		Gamelogic g = go.AddComponent<Gamelogic>();
		// Ranks straddle each band edge: 1, 2, 3, then 4 to 10, 11 to 49, 50 to 99, and 0 from 100
		// up.
		int[] ranks = { 1, 2, 3, 4, 10, 11, 49, 50, 99, 100, 249, 250, 1000 };
		Assert.Equal(new[] { 50, 35, 20, 10, 10, 4, 4, 1, 1, 0, 0, 0, 0 }, ranks.Select(g.GetWeeklyRankingReward));
	}

	// Leaderboard failures: a lost connection answers connectionError (no address too), a server error code is logged; neither changes the weekly data.
	[Fact] public void LeaderboardErrors() => Play.Isolated(typeof(ServiceTests), nameof(ErrorsBody));
	static void ErrorsBody() {
		Menu();
		// Waiting for the single start-up entry lets the later count check show the failed
		// requests added nothing.
		Until(() => Gamelogic.Instance.userResults.Count == 1);
		string server = WebRequestHandler.HOST_URL_USER_CMD;
		// The real address is kept and restored after the connection tests.
		WebRequestHandler.HOST_URL_USER_CMD = ClosedPort();
		ResponseMsg got = null;
		WebRequestHandler.Instance.StartRequest(WebRequestHandler.HOST_URL_USER_CMD, r => got = r);
		Gamelogic.Instance.SendScoreToWeeklyLB(50);
		Until(() => got != null && Play.Logged("OnWeeklyLeaderboard -> error: 10"));
		Assert.Equal((int)eErrorCodes.connectionError, got.errorCode);
		Assert.Null(got.data);
		Assert.True(Play.Logged("WebRequestHandler: "));
		Assert.True(Play.Logged("OnSendScore -> error: 10"));
		// The unsent score stays pending under this key, while the stored weekly score remains 0.
		Assert.Equal(50, PlayerPrefs.GetInt("z_need_send_wkly_score"));
		Assert.Equal(0, PlayerPrefs.GetInt("z_wkly_score"));
		Assert.Single(Gamelogic.Instance.userResults);
		got = null;
		// got is read without polling, so an empty address answers before StartRequest returns.
		WebRequestHandler.Instance.StartRequest("", r => got = r);
		Assert.Equal((int)eErrorCodes.connectionError, got.errorCode);
		Assert.True(Play.Logged("WebRequestHandler: no server address set"));
		WebRequestHandler.HOST_URL_USER_CMD = server;
		// After sign-out both calls fail with a logged error, and weeklyRanking stays 0.
		PlayServices.SignOut();
		Gamelogic.Instance.GetLastWeekResult();
		Gamelogic.Instance.updateUserWeeklyReward(2);
		Until(() => Play.Logged("OnRewardUpdated -> error: 18") && Play.Logged("OnLastWeekResult -> error: 18"));
		Assert.Equal(0, Gamelogic.Instance.weeklyRanking);
		Assert.Empty(EngineHost.Exceptions);
	}

	// AdAdapterApplovin's SDK events: REWARDAPPROVEDINFO|amount|name (malformed throws), HIDDENREWARDED pays the video, HIDDENINTER restores the volume.
	[Fact] public void AppLovinEvents() => Play.Isolated(typeof(ServiceTests), nameof(AppLovinBody));
	static void AppLovinBody() {
		Menu();
		int finished = 0;
		// The stub finishes the video at once, so the counter is 1 right after the call and the
		// volume set here is left as it was.
		PluginManager.ads.OnVideoFinished = () => finished++;
		AudioListener.volume = 0.6f;
		PluginManager.ads.ShowVideoAd(eAdNetwork.AppLovin);
		Assert.Equal(1, finished);
		Assert.Equal(0.6f, AudioListener.volume);
		Assert.True(AppLovin.IsIncentInterstitialReady());
		// The wait lets the star reward popup show the +5.
		Play.Do("wait 1.5");
		Assert.Equal("+5", Play.Text("starReward_starCount"));
		// The interstitial is cached first; after the HIDDENINTER event the volume is back at the
		// 0.4 set before showing.
		PluginManager.ads.CacheFullscreenAd(eAdNetwork.AppLovin);
		AudioListener.volume = 0.4f;
		PluginManager.ads.ShowFullscreenAd(eAdNetwork.AppLovin);
		Assert.True(Play.Logged("AppLovin: event HIDDENINTER"));
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.True(AppLovin.HasPreloadedInterstitial());
		// Checked before the malformed messages, which add exceptions on purpose.
		Assert.Empty(EngineHost.Exceptions);
		GameObject listener = GameObject.Find("AppLovinEventListener");
		// "REWARDAPPROVEDINFO|5" lacks the name field and "five" is no number, giving the two
		// exceptions in that order.
		listener.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|5");
		listener.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|five|stars");
		Assert.Equal(new[] { typeof(IndexOutOfRangeException), typeof(FormatException) }, EngineHost.Exceptions.Select(e => e.GetType()));
	}
}

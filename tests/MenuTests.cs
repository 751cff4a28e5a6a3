/*
 * Drives the game's menu end to end and checks its rules, with each Fact running its static Body
 * method through Play.Isolated so every test starts from a fresh program load. A body seeds
 * PlayerPrefs keys first, because the game reads them at boot. It then boots with Play.ToMenu or
 * Play.Start and sends typed commands such as "tap X", "wait N" and "net off". It asserts on
 * GUI_Menu texts, PlayerPrefs values, Gamelogic state and the engine log. The rules bodies call
 * MissionSystem, DailyBonus, BallManager and Gamelogic directly after boot, and most bodies end by
 * requiring EngineHost.Exceptions to be empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests {
	/// <summary>
	/// Play.Isolated finds the body by name through reflection among static methods, so each body
	/// must stay static; nameof keeps the name checked when compiling.
	/// </summary>
	[Fact] public void Missions() => Play.Isolated(typeof(MenuTests), nameof(MissionsBody));
	[Fact] public void DailyBonusPanel() => Play.Isolated(typeof(MenuTests), nameof(DailyBonusPanelBody));
	[Fact] public void ShopAndPurchases() => Play.Isolated(typeof(MenuTests), nameof(ShopAndPurchasesBody));
	[Fact] public void RewardedVideo() => Play.Isolated(typeof(MenuTests), nameof(RewardedVideoBody));
	[Fact] public void Skins() => Play.Isolated(typeof(MenuTests), nameof(SkinsBody));
	[Fact] public void BallSelection() => Play.Isolated(typeof(MenuTests), nameof(BallSelectionBody));
	[Fact] public void MissionRules() => Play.Isolated(typeof(MenuTests), nameof(MissionRulesBody));
	[Fact] public void DailyBonusRules() => Play.Isolated(typeof(MenuTests), nameof(DailyBonusRulesBody));
	[Fact] public void BallUnlockRules() => Play.Isolated(typeof(MenuTests), nameof(BallUnlockRulesBody));
	[Fact] public void FreeSkinsTrialWindow() => Play.Isolated(typeof(MenuTests), nameof(FreeSkinsTrialWindowBody));

	/// <summary>
	/// Read anew on each use, so it follows the instance made by the current boot and only works
	/// once the menu exists.
	/// </summary>
	static GUI_Menu M { get { return GUI_Menu.Instance; } }

	/// <summary>
	/// Joined with "|" so one Assert.Equal compares all three texts, e.g. "MISSION 4 / 150|Make 1
	/// perfect shot.|0 / 1".
	/// </summary>
	static string Mission(TextMesh title, TextMesh desc, TextMesh progress) {
		return title.text + "|" + desc.text + "|" + progress.text;
	}

	static string MenuMission() {
		return Mission(M.missionTitle, M.missionDesc, M.missionProgress);
	}

	// Mission in menu and game, completed banner, level-up at results, skip for stars (shop when short), ball unlock popup.
	static void MissionsBody() {
		PlayerPrefs.SetInt("Tut5", 1);
		// Stars 5 exactly pays the skip at mission 5, leaving "0", so the second skip at mission 6
		// has nothing to pay with and opens the shop.
		PlayerPrefs.SetInt("msncl", 4);
		PlayerPrefs.SetInt("Stars", 5);
		Play.ToMenu();
		Assert.Equal("MISSION 4 / 150|Make 1 perfect shot.|0 / 1", MenuMission());
		Play.Do("tap btnPlay", "wait 2");
		GUI_Ingame g = GUI_Ingame.Instance;
		Assert.Equal("MISSION 4 / 150|Make 1 perfect shot.|0 / 1", Mission(g.missionTitle, g.missionDesc, g.missionProgress));
		// A reach of 1 lands on the zone centre, which counts as the perfect shot that completes
		// mission 4.
		Play.Throw(1);
		Assert.True(g.missionCompletedContainer.gameObject.activeInHierarchy);
		Assert.Equal("Make 1 perfect shot.", g.missionCompletedDesc.text);
		// Six times the distance overshoots; after the wait the menu shows mission 5, so the round
		// ended and the level-up happened at results.
		Play.Throw(6);
		Play.Do("wait 8");
		Assert.Equal("MISSION 5 / 150|Score 4 points in one game.|0 / 4", MenuMission());
		Play.Do("tap btnMissionSkip", "wait 2");
		Assert.Equal("MISSION 6 / 150", M.missionTitle.text);
		Assert.Equal("0", M.starCount.text);
		// Reaching mission 6 unlocks ball 0 (6 > 5 · 1, the rule checked in BallUnlockRulesBody),
		// named Tennis.
		Assert.True(Play.Shown("GUI_BallUnlockedPopup"));
		Assert.Equal("Tennis", M.textBallUnlockName.text);
		Play.Do("tap btnBallUnlockSelect", "wait 1.5");
		Assert.False(Play.Shown("GUI_BallUnlockedPopup"));
		Assert.Equal(0, BallManager.instance.GetCurrentBallIndex());
		Play.Do("tap btnMissionSkip", "wait 1.5");
		Assert.True(Play.Shown("GUI_Shop"));
		Assert.Equal("MISSION 6 / 150", M.missionTitle.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The next calendar day shows the day's reward, then the star popup adds it.
	static void DailyBonusPanelBody() {
		// Yesterday's ticks with a streak of 2 select day index 2, worth 20, and showing the panel
		// already saves the streak as 3.
		PlayerPrefs.SetString("z_lastdailybonustime", DateTime.Now.AddDays(-1).Ticks.ToString());
		PlayerPrefs.SetInt("z_dailybonusdays", 2);
		Play.Start("wait 8.5");
		Assert.True(Play.Shown("GUI_DailyBonus"));
		Assert.Equal("+20 stars", M.dailyBonusTexts[2].text);
		Assert.Equal(M.dailyBonusSelectedColorPerSkin[0], M.dailyBonusTexts[2].color);
		Assert.Equal(3, PlayerPrefs.GetInt("z_dailybonusdays"));
		Play.Do("tap btnDailyBonusBack", "wait 2.5");
		Assert.True(Play.Shown("GUI_StarRewardPopup"));
		Assert.Equal("+20", M.starReward_starCount.text);
		// Stars stay at the starting 15 until the popup is closed, then become 15 + 20 = 35.
		Assert.Equal(15, Gamelogic.Instance.GetStars());
		Play.Do("tap btnStarRewardBack", "wait 1.5");
		Assert.Equal("35", M.starCount.text);
		Assert.Equal(35, Gamelogic.Instance.GetStars());
		Assert.Empty(EngineHost.Exceptions);
	}

	// Shop prices, unpaid purchase locks and releases input, paid packs and ultimate pack, restore.
	static void ShopAndPurchasesBody() {
		Play.ToMenu();
		Play.Do("tap star", "wait 1.5");
		Assert.True(Play.Shown("GUI_Shop"));
		Assert.Equal("15", M.textShopStarCount.text);
		Assert.Equal(new[] { "$0.99", "$1.99", "$2.99", "$4.99" }, M.iapPriceTexts.Select(t => t.text));
		// Products that have not all arrived: the known price shows, the others wait.
		M.RefreshIAPPriceTexts(new System.Collections.Generic.Dictionary<eIAP, IAPProduct> { { eIAP.star_2, PluginManager.iap.GetIAPProducts()[eIAP.star_2] } });
		Assert.Equal(new[] { "GETTING PRICE...", "$1.99", "GETTING PRICE...", "GETTING PRICE..." }, M.iapPriceTexts.Select(t => t.text));
		// Cleared so the filtered log below holds only this purchase's entries.
		Play.Log.Clear();
		Play.Do("tap btnShopPack1", "wait 0.5");
		Assert.Equal(new[] { "Handheld: StartActivityIndicator", "Billing: Purchase " + PlatformData.IAPs[0] + " -> unpaid", "Handheld: StopActivityIndicator" },
			Play.Log.Where(l => l.StartsWith("Handheld") || l.StartsWith("Billing")));
		// An unpaid purchase must stop the activity indicator and release the input blocker, with
		// no reward popup.
		Assert.False(M.inputEater.activeSelf);
		Assert.False(Play.Shown("GUI_StarRewardPopup"));
		Billing.SetPaid(true);
		// Packs 1 to 3 add 80, 200 and 400: 15 + 80 + 200 + 400 = 695.
		int[] gain = { 80, 200, 400 };
		for (int i = 0; i < 3; i++) {
			Play.Do("tap btnShopPack" + (i + 1), "wait 2");
			Assert.Equal("+" + gain[i], M.starReward_starCount.text);
			Play.Do("tap btnStarRewardBack", "wait 1.5");
		}
		Assert.Equal(695, Gamelogic.Instance.GetStars());
		// The ultimate pack adds 500 (695 to 1195) and needs the longer wait before its effects
		// show.
		Play.Do("tap btnShopPack4", "wait 7");
		Assert.Equal(1195, Gamelogic.Instance.GetStars());
		Assert.True(Gamelogic.Instance.HasUltimatePack());
		Assert.False(Play.Shown("btnUltimate"));
		Play.Do("tap btnSkins", "wait 0.5");
		// With the ultimate pack the skins button switches straight to skin 1 with no trial popup.
		Assert.Equal(1, SkinManager.Instance.skin);
		Assert.False(Play.Shown("GUI_SkinTrialPopup"));
		Play.Do("tap star", "wait 1.5");
		Assert.False(Play.Shown("btnShopPack4"));
		// Forced active so the restore button can be tapped in this run.
		M.btnShopRestore.gameObject.SetActive(true);
		Play.Log.Clear();
		Play.Do("tap btnShopRestore", "wait 7");
		Assert.True(Play.Logged("BUY ULTIMATE PACK"));
		Assert.True(Play.Logged("Handheld: StopActivityIndicator"));
		// Restoring logs the ultimate purchase again but leaves the stars at 1195, so restore adds
		// no stars a second time.
		Assert.Equal(1195, Gamelogic.Instance.GetStars());
		Assert.True(Gamelogic.Instance.HasUltimatePack());
		Assert.False(M.inputEater.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The free pack plays a rewarded video (+5 stars with the popup); offline it says CHECK LATER... and shows the no-video popup.
	static void RewardedVideoBody() {
		Play.ToMenu();
		Play.Do("tap star", "wait 1.5");
		Assert.Equal("FREE", M.textRewardedVideo.text);
		Play.Do("tap btnShopPack0", "wait 2");
		Assert.True(Play.Logged("APPLOVIN REWARDED AVAILABLE"));
		Assert.Equal("+5", M.starReward_starCount.text);
		Play.Do("tap btnStarRewardBack", "wait 1.5");
		// The free video adds 5: 15 + 5 = 20.
		Assert.Equal(20, Gamelogic.Instance.GetStars());
		// The network is cut before the shop reopens, so the reopened shop shows the no-video
		// label and the tap adds nothing.
		Play.Do("net off", "tap btnShopBack", "wait 1.5", "tap star", "wait 1.5");
		Assert.Equal("CHECK LATER...", M.textRewardedVideo.text);
		Play.Do("tap btnShopPack0", "wait 2");
		Assert.True(Play.Shown("GUI_NoRewardVideoPopup"));
		Assert.Equal(20, Gamelogic.Instance.GetStars());
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Checks every place a skin shows. For k = 2 the camera background is (0.2, 0.2, 0.3), the
	/// text takes colors[2], and skinMark is enabled only for even k. The renderer holds the very
	/// object Resources.Load returns for "Skin2/GUI/button", which Assert.Same can match because
	/// Load keeps one object per path.
	/// </summary>
	static void AssertSkin(int k) {
		Assert.Equal(k, SkinManager.Instance.skin);
		Assert.Equal(new Color(0.1f * k, 0.2f, 0.3f), Camera.main.backgroundColor);
		Assert.Equal(GameObject.Find("skinText").GetComponent<SkinColorText>().colors[k], GameObject.Find("skinText").GetComponent<TextMesh>().color);
		Assert.Equal(k % 2 == 0, GameObject.Find("skinMark").GetComponent<MeshRenderer>().enabled);
		Assert.Same(Resources.Load<Material>("Skin" + k + "/GUI/button"), Object.FindObjectsOfType<SkinMaterial>()[0].GetComponent<MeshRenderer>().sharedMaterial);
	}

	// Free trial popup, switching skins, trial over (popup, skin 0, ultimate offer), free switching with the ultimate pack.
	static void SkinsBody() {
		PlayerPrefs.SetInt("Tut5", 1);
		Play.ToMenu();
		Play.Do("tap btnSkins", "wait 1.5");
		Assert.True(Play.Shown("GUI_SkinTrialPopup"));
		Play.Do("tap btnSkinTrialSelect", "wait 1.5");
		// Three taps in the loop plus one more bring the skin back to 1, so the skins cycle.
		for (int k = 1; k < 4; k++) {
			AssertSkin(k);
			Play.Do("tap btnSkins", "wait 0.5");
		}
		Play.Do("tap btnSkins", "wait 0.5");
		AssertSkin(1);
		// Two hours and one minute ago is past the 7200-second trial, so the trial ends at this
		// round's results: trial-over popup, skin 0, ultimate price.
		PlayerPrefs.SetString("htfk", DateTime.Now.AddHours(-2).AddMinutes(-1).Ticks.ToString());
		Play.Do("tap btnPlay", "wait 2");
		Play.Throw(6);
		Play.Do("wait 8");
		Assert.True(Play.Shown("GUI_SkinTrialOver"));
		Assert.Equal("$4.99", M.trialOverPriceText.text);
		AssertSkin(0);
		Play.Do("tap btnSkinTrialOverBack", "wait 1.5", "tap btnSkins", "wait 1.5");
		Assert.True(Play.Shown("GUI_Ultimate"));
		AssertSkin(0);
		Billing.SetPaid(true);
		// After buying, two taps from skin 0 reach skin 2 with no ultimate offer.
		Play.Do("tap btnUltimateBuy", "wait 7", "tap btnSkins", "tap btnSkins", "wait 0.5");
		AssertSkin(2);
		Assert.False(Play.Shown("GUI_Ultimate"));
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Active items top to bottom by world y, first eight, as "label:desc"; name here is the item's
	/// TextMesh field, not Object.name.
	/// </summary>
	static string Items() {
		return string.Join(",", Object.FindObjectsOfType<BallSelectionItem>().Where(b => b.gameObject.activeInHierarchy)
			.OrderByDescending(b => b.transform.position.y).Take(8).Select(b => b.name.text + ":" + b.desc.text));
	}

	// Random, Default and the balls (locked ones show "N missions"); an unlocked choice is kept and used in the next round.
	static void BallSelectionBody() {
		PlayerPrefs.SetInt("Tut5", 1);
		// Level 11 unlocks balls 0 and 1 (11 > 5, 11 > 10) but not ball 2 (needs more than 15), so
		// Eight shows "15 missions".
		PlayerPrefs.SetInt("msncl", 11);
		Play.ToMenu();
		Play.Do("tap btnBalls", "wait 1.5");
		Assert.Equal("Random:select,Default 0:selected,Tennis:select,Soccer:select,Eight:15 missions,Planet:20 missions,Donut:25 missions,Eye:30 missions", Items());
		// Tapping the locked Eight leaves Soccer selected, saved as index 1.
		Play.Do("tap Soccer", "wait 0.6", "tap Eight", "wait 0.6");
		Assert.Equal("Random:select,Default 0:select,Tennis:select,Soccer:selected,Eight:15 missions,Planet:20 missions,Donut:25 missions,Eye:30 missions", Items());
		Assert.Equal(1, PlayerPrefs.GetInt("CBI"));
		Play.Do("tap btnBallSelectionBack", "wait 1.5", "tap btnPlay", "wait 2");
		Transform player = SkinManager.Instance.currentSkin.player.transform;
		Assert.Contains(Enumerable.Range(0, player.childCount), i => player.GetChild(i).name.StartsWith("Soccer visual"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// MissionSystem: one-game missions reset each game, cumulative ones keep progress; level-up saves; MAX_LEVEL stops; skip price.
	static void MissionRulesBody() {
		// Mission 5 asks for 4 points in one game, so 3 points are dropped at EndTurn; two
		// LevelUps reach 7, a cumulative 15-point mission.
		PlayerPrefs.SetInt("msncl", 5);
		Play.ToMenu();
		MissionSystem ms = new MissionSystem();
		int completed = 0;
		ms.OnMissionCompleted += () => completed++;
		ms.ScoreReached(3);
		ms.EndTurn();
		Assert.Equal(0, ms.GetCurrentMissionProgress());
		ms.LevelUp();
		ms.LevelUp();
		Assert.Equal("Score 15 points total.", ms.GetCurrentMissionDescription());
		ms.ScoreReached(10);
		ms.EndTurn();
		Assert.Equal(10, ms.GetCurrentMissionProgress());
		// The first 5 brings 10 to 15 and completes the mission; the second call raises no second
		// completion.
		ms.ScoreReached(5);
		ms.ScoreReached(5);
		Assert.Equal(1, completed);
		// EndTurn after completion levels up to 8 and saves it to msncl.
		ms.EndTurn();
		Assert.Equal(8, ms.CurrentLevel);
		Assert.Equal(8, PlayerPrefs.GetInt("msncl"));
		Assert.Equal(0, ms.GetCurrentMissionProgress());
		// From 150, the EndTurns stop at 151, the MAX_LEVEL state with no further missions.
		PlayerPrefs.SetInt("msncl", 150);
		ms = new MissionSystem();
		for (int i = 0; i < 500; i++) {
			ms.ZoneHit();
		}
		ms.EndTurn();
		ms.EndTurn();
		Assert.Equal(151, ms.CurrentLevel);
		Assert.Equal("More missions are coming soon...", ms.GetCurrentMissionDescription());
		// Gamelogic's own MissionSystem still holds the level 5 read at boot, so the later msncl
		// writes do not reach it: skip price 5, and paying 5 stars leaves 0.
		ms = Gamelogic.Instance.MissionSystem;
		Assert.Equal(5, ms.GetCurrentMissionSkipPrice());
		PlayerPrefs.SetInt("Stars", 5);
		Assert.True(ms.SkipMission());
		Assert.Equal(6, ms.CurrentLevel);
		Assert.Equal(0, Gamelogic.Instance.GetStars());
	}

	// DailyBonus: calendar-day differences; only the next day pays and extends the streak, a gap of two days or more resets it.
	static void DailyBonusRulesBody() {
		// Differences count calendar days, not 24-hour spans: two minutes across midnight is 1,
		// and in the third pair one whole day lies between the dates, giving 2.
		Assert.Equal(1, DailyBonus.GetDayDiff(new DateTime(2024, 3, 1, 23, 59, 0), new DateTime(2024, 3, 2, 0, 1, 0)));
		Assert.Equal(0, DailyBonus.GetDayDiff(new DateTime(2024, 3, 1, 0, 1, 0), new DateTime(2024, 3, 1, 23, 59, 0)));
		Assert.Equal(2, DailyBonus.GetDayDiff(new DateTime(2024, 2, 28, 12, 0, 0), new DateTime(2024, 3, 1, 1, 0, 0)));
		// Gap 0 pays nothing and keeps 2; gap 1 pays 20 and makes 3; gaps 2 and 5 reset to 0; a
		// future time (-1) pays nothing and leaves the stored time unchanged, while every other
		// gap rewrites it.
		int[] gaps = { 0, 1, 2, 5, -1 };
		int[] streak = { 2, 3, 0, 0, 0 };
		for (int i = 0; i < gaps.Length; i++) {
			string last = DateTime.Now.AddDays(-gaps[i]).Ticks.ToString();
			PlayerPrefs.SetString("z_lastdailybonustime", last);
			PlayerPrefs.SetInt("z_dailybonusdays", 2);
			DailyBonus db = DailyBonus.GetActualDailyBonus();
			Assert.Equal(gaps[i] == 1 ? 20 : -1, db == null ? -1 : db.RewardCash);
			DailyBonus.ChangeActualDailyBonus();
			Assert.Equal(streak[i], PlayerPrefs.GetInt("z_dailybonusdays"));
			Assert.Equal(gaps[i] < 0, PlayerPrefs.GetString("z_lastdailybonustime") == last);
		}
		PlayerPrefs.DeleteKey("z_lastdailybonustime");
		Assert.Null(DailyBonus.GetActualDailyBonus());
		PlayerPrefs.SetString("z_lastdailybonustime", DateTime.Now.AddDays(-1).Ticks.ToString());
		// A streak of 7 is worth 50.
		PlayerPrefs.SetInt("z_dailybonusdays", 7);
		Assert.Equal(50, DailyBonus.GetActualDailyBonus().RewardCash);
	}

	// BallManager: a ball unlocks every 5 missions; the saved choice is lowered to the last unlocked ball, random kept.
	static void BallUnlockRulesBody() {
		// Saved ball 4 with level 11 (last unlocked ball 1) is lowered to 1 and saved back.
		PlayerPrefs.SetInt("msncl", 11);
		PlayerPrefs.SetInt("CBI", 4);
		Play.ToMenu();
		BallManager bm = BallManager.instance;
		Assert.Equal(1, bm.GetCurrentBallIndex());
		Assert.Equal(1, PlayerPrefs.GetInt("CBI"));
		MissionSystem ms = Gamelogic.Instance.MissionSystem;
		// One LevelUp per step checks the rule level > 5 · (b + 1) for every ball, e.g. level 16
		// is the first to unlock ball 2.
		for (int level = 11; level <= 151; level++) {
			for (int b = 0; b < bm.balls.Count; b++) {
				Assert.Equal(level > 5 * (b + 1), bm.GetBall(b).isUnlocked);
			}
			if (level < 151) {
				ms.LevelUp();
			}
		}
		// Level 5 has no ball unlocked (-1), 6 unlocks ball 0, and 151 > 150 unlocks ball 29.
		Assert.Equal(new[] { -1, 0, 1, 29 }, new[] { 5, 6, 11, 151 }.Select(bm.GetLastUnlockedBallIndex));
		Gamelogic.Instance.CheckUnlockedBall();
		Play.Do("wait 1.5");
		Assert.Equal("Ball 29", M.textBallUnlockName.text);
		// 99 is lowered to the last unlocked ball, 29; -2 is stored unchanged.
		bm.SetCurrentBallIndex(99);
		Assert.Equal(29, bm.GetCurrentBallIndex());
		bm.SetCurrentBallIndex(-2);
		Assert.Equal(-2, PlayerPrefs.GetInt("CBI"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Gamelogic free-skins trial: trying within two hours of "htfk", tried after, neither before it or without it.
	static void FreeSkinsTrialWindowBody() {
		Play.ToMenu();
		Gamelogic gl = Gamelogic.Instance;
		Assert.False(gl.HasTriedFreeSkins() || gl.IsTryingFreeSkins());
		// Seconds since "htfk": 7140 is inside the 7200-second trial, 7260 is past it, and -60 is
		// in the future. Remaining time is 7200 minus that, e.g. 60, -60 and 7260, with 2 seconds
		// allowed for time passing during the test.
		int[] ago = { 7140, 7260, -60 };
		for (int i = 0; i < ago.Length; i++) {
			PlayerPrefs.SetString("htfk", DateTime.Now.AddSeconds(-ago[i]).Ticks.ToString());
			Assert.Equal(i == 0, gl.IsTryingFreeSkins());
			Assert.Equal(i == 1, gl.HasTriedFreeSkins());
			Assert.InRange(gl.GetRemainingFreeSkinsTime(), 7200 - ago[i] - 2, 7200 - ago[i]);
		}
		gl.SetTriedFreeSkins();
		Assert.False(gl.IsTryingFreeSkins());
	}
}

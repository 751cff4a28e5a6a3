// The start: does the engine's part (builds the two scenes' objects, runs frames, feeds input) and
// plays the commands typed on standard input. See README.md for the commands and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Static harness state shared by the level builders: started and tappables are reset by Boot,
/// prefabs is rebuilt with each level 1.
/// </summary>
public static class Example {
	/// <summary>
	/// Created on the first Boot only; later Boot calls keep the running server and its URL.
	/// </summary>
	public static LeaderboardServer Server;
	/// <summary>
	/// Set by the first Frames call, so level 0 loads exactly once after each Boot.
	/// </summary>
	static bool started;
	/// <summary>
	/// Deactivated holder made in BuildGame; skins, zone and balls built under it stay inactive in
	/// the hierarchy.
	/// </summary>
	static Transform prefabs;
	/// <summary>
	/// How many small colliders Tappable has placed; the count picks each one's grid slot.
	/// </summary>
	static int tappables;

	// Registers the levels and starts the leaderboard server stand-in; level 0 loads at the first frame.
	public static void Boot() {
		started = false;
		tappables = 0;
		// Hands the host these types in a fixed update order, Gamelogic first and GUI_Ingame last.
		EngineHost.SetExecutionOrder(typeof(Gamelogic), typeof(SkinColorText), typeof(SkinObjectVisibility), typeof(SkinMaterial),
			typeof(SkinManager), typeof(GameMode), typeof(BallManager), typeof(GUI_Menu), typeof(GUI_Ingame));
		EngineHost.RegisterLevel(0, BuildSplash);
		EngineHost.RegisterLevel(1, BuildGame);
		if (Server == null) {
			string period = Environment.GetEnvironmentVariable("LEADERBOARD_PERIOD_SECONDS");
			// An unset or empty LEADERBOARD_PERIOD_SECONDS gives 86400 seconds, one day; otherwise
			// the text is parsed with invariant culture, so "3600" gives one hour.
			Server = new LeaderboardServer(TimeSpan.FromSeconds(string.IsNullOrEmpty(period) ? 86400 : double.Parse(period, CultureInfo.InvariantCulture)));
			Server.Start();
		}
		// Runs on every Boot, after the server exists, so web requests use its URL.
		WebRequestHandler.HOST_URL_USER_CMD = Server.Url;
	}

	public static void Main() {
		Boot();
		string line;
		// ReadLine is checked first, so end of input stops the loop before Run sees a null line.
		while ((line = Console.ReadLine()) != null && Run(line, Console.Out)) {
		}
		Server.Stop();
	}

	// Plays one typed command; false once the game has quit.
	public static bool Run(string line, TextWriter output) {
		// Splits at the first space only, so "link a b" gives command "link" and argument "a b". A
		// blank line gives one empty word, which the empty case ignores.
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1].Trim() : null;
		switch (w[0]) {
		// wait needs an argument; without one, float.Parse gets null and throws.
		case "wait": Frames(float.Parse(arg, CultureInfo.InvariantCulture)); break;
		case "tap":
			// Without an argument the tap lands mid-screen. With one, ScreenPoint finds the object
			// or text, or returns (-1, -1) when nothing matches.
			Vector3 p = arg == null ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : ScreenPoint(arg);
			// Press and release go in separate frames, so one frame sees the button down and the
			// next sees it up.
			EngineHost.SetMouse(p, true);
			Frames(0);
			EngineHost.SetMouse(p, false);
			Frames(0);
			break;
		case "hold":
			Vector3 c = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			EngineHost.SetMouse(c, true);
			// The button stays down at screen centre for the given seconds, then is released in a
			// frame of its own.
			Frames(float.Parse(arg, CultureInfo.InvariantCulture));
			EngineHost.SetMouse(c, false);
			Frames(0);
			break;
		case "back": EngineHost.PressKey(KeyCode.Escape); Frames(0); break;
		case "pause": EngineHost.SetPause(true); Frames(0); break;
		case "resume": EngineHost.SetPause(false); Frames(0); break;
		case "link":
			// A frame first makes sure level 0, which builds DeepLinkHandler, has loaded before
			// the Find. The frame after lets the handler's effects run.
			Frames(0);
			GameObject.Find("DeepLinkHandler").SendMessage("OnOpenWithUrl", arg);
			Frames(0);
			break;
		case "net":
			// Any argument but "off", including none, marks the network reachable. No frame runs,
			// so the change is first seen by the next command's frames.
			Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			break;
		case "show":
			foreach (string s in Texts()) {
				output.WriteLine(s);
			}
			break;
		// Quits at once, whether or not the game asked to.
		case "quit": return false;
		case "": break;
		default: output.WriteLine("unknown command: " + line); break;
		}
		// Every other command keeps the loop going until the game asks the host to quit.
		return !EngineHost.QuitRequested;
	}

	// Runs frames for s game seconds (at least one), loading level 0 first as the engine does.
	public static void Frames(float s) {
		if (!started) {
			started = true;
			// Level 0 loads before the first frame, as at an engine start.
			EngineHost.LoadLevel(0);
		}
		EngineHost.Frame();
		// One frame has already run, so only the rest is passed on: s = 1 at a deltaTime of 0.02
		// leaves 0.98 seconds.
		EngineHost.RunSeconds(s - Time.deltaTime);
	}

	// The active texts on screen, "name: text" a line.
	public static List<string> Texts() {
		List<string> all = new List<string>();
		foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>()) {
			Vector3 p = Camera.main.WorldToScreenPoint(t.transform.position);
			// A TextMesh counts only when active, non-empty and inside the screen as the main
			// camera projects its position.
			if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text) && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height) {
				all.Add(t.name + ": " + t.text);
			}
		}
		foreach (GUIText t in Object.FindObjectsOfType<GUIText>()) {
			// GUITexts need only be active; their text and place aren't checked.
			if (t.gameObject.activeInHierarchy) {
				all.Add(t.name + ": " + t.text);
			}
		}
		return all;
	}

	// Where a named object (or, failing that, a shown text) is on the screen.
	static Vector3 ScreenPoint(string name) {
		// An object with exactly that name wins. Failing that, an active TextMesh showing that
		// text is used, the last one found if several match.
		GameObject go = GameObject.Find(name);
		if (go == null) {
			foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>()) {
				if (t.gameObject.activeInHierarchy && t.text == name) {
					go = t.gameObject;
				}
			}
		}
		if (go == null) {
			Debug.Log("tap: nothing named " + name);
			// A point below and left of the screen, so the tap lands off screen.
			return new Vector3(-1, -1, 0);
		}
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	//========================================================
	// LEVEL 0: splash
	//========================================================

	static void BuildSplash() {
		GameObject cam = new GameObject("SplashCamera", typeof(Camera), typeof(Splash));
		Splash splash = cam.GetComponent<Splash>();
		splash.cam = cam.GetComponent<Camera>();
		// Fill gives Splash's still empty public fields blank objects under the camera.
		Fill(splash, cam.transform);
		// Built at level 0, so a link command finds it after the first frame.
		new GameObject("DeepLinkHandler", typeof(DeepLinkHandler));
		new GameObject("MAT", typeof(MAT));
		new GameObject("IOSSharePlugin", typeof(IOSSharePlugin));
	}

	//========================================================
	// LEVEL 1: the game
	//========================================================

	static void BuildGame() {
		prefabs = new GameObject("Prefabs").transform;
		// Deactivating the holder keeps every skin, zone and ball under it out of play.
		prefabs.gameObject.SetActive(false);

		GameObject cam = new GameObject("MainCamera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -100);
		// At z = -100 with orthographic size 512 the camera sees 1024 units top to bottom. The
		// GUIs below sit at local z 100, world z 0.
		cam.GetComponent<Camera>().orthographicSize = 512;

		GameObject logic = new GameObject("Gamelogic", typeof(Gamelogic), typeof(GameMode), typeof(AudioSource));
		Gamelogic gl = logic.GetComponent<Gamelogic>();
		gl.music = logic.GetComponent<AudioSource>();
		gl.music.clip = new AudioClip("music", 60);
		// The fader sits 10 in front of the camera, nearer than the GUIs at 100.
		gl.fader = Child<MeshRenderer>("fader", cam.transform, new Vector3(0, 0, 10));
		// Runs after music and fader are set, so Fill leaves those two alone.
		Fill(gl, logic.transform);

		SkinManager skins = new GameObject("SkinManager", typeof(SkinManager)).GetComponent<SkinManager>();
		// Four skins, 0 to 3, matching the four entries of the skin colors, visibility flags and
		// daily-bonus colours below.
		skins.skinPrefabs = new Skin[4];
		for (int i = 0; i < 4; i++) {
			skins.skinPrefabs[i] = SkinPrefab(i);
		}

		BallManager balls = new GameObject("BallManager", typeof(BallManager)).GetComponent<BallManager>();
		balls.defaultBalls = new List<Ball>();
		balls.balls = new List<Ball>();
		for (int i = 0; i < 4; i++) {
			balls.defaultBalls.Add(BallPrefab("Default " + i));
		}
		foreach (string n in new[] { "Tennis", "Soccer", "Eight", "Planet", "Donut", "Eye" }) {
			balls.balls.Add(BallPrefab(n));
		}
		// One ball for every 5 missions up to the last (mission 150 done unlocks ball 29).
		for (int i = balls.balls.Count; i < 30; i++) {
			// Counts on from the six named balls, so names run Ball 6 to Ball 29 and the list
			// holds 30.
			balls.balls.Add(BallPrefab("Ball " + i));
		}

		SoundManager sound = new GameObject("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>();
		// Arrays in SoundManager get three blank entries each instead of the default four.
		Fill(sound, sound.transform, 3);

		GUI_Menu menu = Child<GUI_Menu>("GUI_Menu", cam.transform, new Vector3(0, 0, 100));
		MenuLayout(menu);
		GUI_Ingame ingame = Child<GUI_Ingame>("GUI_Ingame", cam.transform, new Vector3(0, 0, 100));
		// Fill puts every blank directly under GUI_Ingame; the Under calls then regroup the
		// mission texts under their containers.
		Fill(ingame, ingame.transform);
		// 1024 high spans the camera's full view.
		ingame.redLineLeft.localScale = new Vector3(10, 1024, 1);
		Under(ingame.missionContainer, ingame.missionTitle.transform, ingame.missionDesc.transform, ingame.missionProgress.transform);
		Under(ingame.missionCompletedContainer, ingame.missionCompletedDesc.transform);

		TutorialAnimHowToPlay tut = new GameObject("TutorialAnimHowToPlay", typeof(TutorialAnimHowToPlay)).GetComponent<TutorialAnimHowToPlay>();
		// Where the camera looks during the tutorial, so that its texts are on screen.
		tut.transform.position = new Vector3(0, -3000, 0);
		// The zone sits 300 below the tutorial root and the ball 300 below the zone.
		tut.zone = ZoneObject("TutorialZone", tut.transform);
		tut.zone.transform.position = new Vector3(0, -3300, 0);
		// Runs after zone is set, so only the remaining fields get blanks.
		Fill(tut, tut.transform);
		Child<MeshRenderer>("fill", tut.powerBarFilled, Vector3.zero);
		tut.ball.position = new Vector3(0, -3600, 0);

		new GameObject("FPSCounter", typeof(FPSCounter));

		// Texts, marks and buttons that change with the skin.
		SkinColorText text = Child<SkinColorText>("skinText", menu.GUI_Main, new Vector3(0, -300, 0));
		text.gameObject.AddComponent<TextMesh>().text = "TITLE";
		text.gameObject.AddComponent<MeshRenderer>();
		text.colors = new[] { Color.white, Color.black, new Color(1, 0, 0), new Color(0, 0, 1) };
		text.tag = "SkinTextColor";
		SkinObjectVisibility mark = Child<SkinObjectVisibility>("skinMark", menu.GUI_Main, new Vector3(0, -320, 0));
		mark.gameObject.AddComponent<MeshRenderer>();
		mark.visibility = new[] { true, false, true, false };
		mark.tag = "SkinVisibility";
		SkinMaterial button = Child<SkinMaterial>("skinButton", menu.GUI_Main, new Vector3(0, -340, 0));
		// Starts with skin 0's button material from Resources.
		button.gameObject.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Skin0/GUI/button");
		button.tag = "SkinMaterial";
	}

	static Skin SkinPrefab(int i) {
		Skin skin = Child<Skin>("Skin" + i, prefabs, Vector3.zero);
		// Red rises 0.1 per index, so skin 3 gets (0.3, 0.2, 0.3).
		skin.backgroundColor = new Color(0.1f * i, 0.2f, 0.3f);
		skin.starColor = Color.white;
		skin.ingameObject = new GameObject("ingameObject");
		skin.ingameObject.transform.parent = skin.transform;
		skin.player = Child<Player>("Player", skin.ingameObject.transform, new Vector3(0, -200, -52));
		Fill(skin.player, skin.player.transform);
		skin.player.powerBarEmpty.gameObject.AddComponent<MeshRenderer>();
		Child<MeshRenderer>("fill", skin.player.powerBarFilled, Vector3.zero);
		// powerBarEmpty and powerBarFilled are moved under the container Fill made.
		Under(skin.player.powerBarContainer, skin.player.powerBarEmpty, skin.player.powerBarFilled);
		skin.baseZone = ZoneObject("BaseZone", skin.ingameObject.transform);
		// Set after parenting, so this is a world position.
		skin.baseZone.transform.position = new Vector3(0, -200, 0);
		// The zone template hangs directly under the holder, not under this skin.
		skin.zonePrefab = ZoneObject("Zone", prefabs);
		skin.goContinue = Child<Animation>("goContinue", skin.ingameObject.transform, Vector3.zero).transform;
		// 200 wide is not under 100, so Tappable keeps goContinue where it is.
		Tappable(skin.goContinue, new Vector2(200, 200));
		// Runs after the fields above are set, so only the rest get blanks under ingameObject.
		Fill(skin, skin.ingameObject.transform);
		Under(skin.goContinue, skin.continuePrice.transform, skin.continueStarCount.transform, skin.continueProgress.transform);
		return skin;
	}

	static Zone ZoneObject(string name, Transform parent) {
		Zone zone = Child<Zone>(name, parent, Vector3.zero);
		// Fill creates the blank children first; the renderers, wall size and regrouping below
		// work on those blanks.
		Fill(zone, zone.transform);
		zone.good.AddComponent<MeshRenderer>();
		zone.perfect.AddComponent<MeshRenderer>();
		Fill(zone.wall, zone.wall.transform);
		zone.wall.transform.localScale = new Vector3(120, 10, 1);
		// The wall starts hidden.
		zone.wall.gameObject.SetActive(false);
		Under(zone.zoneTextHolder, zone.zoneText.transform);
		Under(zone.perfect_left.transform, zone.perfectText1.transform, zone.perfectScaler1_left, zone.perfectScaler2_left);
		Under(zone.perfect_right.transform, zone.perfectText2.transform, zone.perfectScaler1_right, zone.perfectScaler2_right);
		return zone;
	}

	static Ball BallPrefab(string name) {
		Ball ball = Child<Ball>(name, prefabs, Vector3.zero);
		ball.name = name;
		// The visual is a child of the ball, so it moves with it.
		ball.visual = new GameObject(name + " visual", typeof(MeshRenderer));
		ball.visual.transform.parent = ball.transform;
		ball.trail = Child<ParticleSystem>(name + " trail", ball.transform, Vector3.zero);
		return ball;
	}

	// The menu: each panel holds its own buttons and texts; panels and popups lie in front of the main
	// menu, and every button has its own place so that no two that show together overlap.
	static readonly string[][] Panels = {
		new[] { "GUI_Main", "btnSoundOn", "btnSoundOff", "btnPlay", "btnLeaderboardIOS", "btnLeaderboardGP", "btnWeeklyRanking", "btnShare", "btnVideoAds",
			"btnSkins", "btnShop", "btnBalls", "btnMoreGames", "btnUltimate", "textTitle", "textScore", "textHiscore", "textHiscore2", "playRotate1", "playRotate2",
			"goMenu", "goResults", "goTitle", "goSideButtons", "star", "starCount", "missionTitle", "missionDesc", "missionProgress", "hasMissionContainer",
			"noMissionContainer", "btnMissionSkip", "missionSkipPrice", "btnLike", "textSkinTrialRemainingTime" },
		new[] { "GUI_Shop", "shopBg", "btnShopPack0", "btnShopPack1", "btnShopPack2", "btnShopPack3", "btnShopPack4", "btnShopRestore", "btnShopBack",
			"goShopTitle", "textRewardedVideo", "iapPriceTexts", "goShopStartCount", "textShopStarCount" },
		new[] { "GUI_Ultimate", "ultimateBg", "btnUltimateBuy", "btnUltimateBack", "goUltimateTitle", "ultimateScreenPriceText" },
		new[] { "GUI_SkinTrialOver", "skinTrialOverBg", "btnSkinTrialOverBuy", "btnSkinTrialOverBack", "goSkinTrialOverTitle", "trialOverPriceText" },
		new[] { "GUI_DailyBonus", "dailyBonusBg", "btnDailyBonusBack", "goDailyBonusTitle", "dailyBonusShadows", "dailyBonusTexts" },
		new[] { "GUI_WeeklyRanking", "weeklyBg", "weeklyHasInternet", "weeklyNoInternet", "weeklyNoSocial", "textNoSocial", "btnWeeklyBack", "btnWeeklyRefresh",
			"btnWeeklyHint", "goWeeklyTitle", "weeklyDataFirst", "weeklyDatas", "lastWeekData", "textLastWeekReward", "textWeeklyHint", "textWeeklyTime", "textWeeklyRefresh" },
		new[] { "GUI_BallSelection", "ballSelectionBg", "btnBallSelectionBack", "ballSelectionScroller", "ballSelectionItem" },
		new[] { "GUI_StarRewardPopup", "btnStarRewardBack", "starReward_starCount" },
		new[] { "GUI_BallUnlockedPopup", "btnBallUnlockBack", "btnBallUnlockSelect", "ballUnlockVisualparent", "textBallUnlockName" },
		new[] { "GUI_NoRewardVideoPopup", "btnNoRewardVideoBack" },
		new[] { "GUI_WeeklyRankingRewardPopup", "btnWeeklyRankingRewardPopupBack", "weeklyRankingRewardPopup_rank", "weeklyRankingRewardPopup_reward" },
		new[] { "GUI_SkinTrialPopup", "btnSkinTrialSelect" },
		new[] { "GUI_QuitPopup", "btnQuitBack", "btnQuitSelect" },
		new[] { "GUI_PlayservicesPopup", "btnGPBack", "btnGPLeaderbord", "btnGPAchievements" },
	};

	static void MenuLayout(GUI_Menu menu) {
		Transform root = menu.transform;
		Dictionary<string, Transform> parentOf = new Dictionary<string, Transform>();
		for (int i = 0; i < Panels.Length; i++) {
			// Panels lie in front of the menu, popups in front of panels.
			Transform panel = Child<Transform>(Panels[i][0], root, new Vector3(0, 0, i == 0 ? 0 : i < 7 ? -10 : -20));
			// Each panel name must be a public field of GUI_Menu; otherwise GetField returns null
			// and the call throws.
			typeof(GUI_Menu).GetField(Panels[i][0]).SetValue(menu, panel);
			for (int k = 1; k < Panels[i].Length; k++) {
				// Maps every listed field name to its panel; a name listed twice keeps the later
				// panel.
				parentOf[Panels[i][k]] = panel;
			}
		}
		menu.dailyBonusSelectedColorPerSkin = new[] { Color.white, new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
		// A 2000 by 2000 collider at z -50, in front of every panel; it starts inactive.
		menu.inputEater = Child<Transform>("inputEater", root, new Vector3(0, 0, -50)).gameObject;
		Tappable(menu.inputEater.transform, new Vector2(2000, 2000));
		menu.inputEater.SetActive(false);
		// Built before the reflection pass, so that pass sees the field set and skips it.
		menu.ballSelectionItem = Child<BallSelectionItem>("ballSelectionItem", parentOf["ballSelectionItem"], Vector3.zero);
		Fill(menu.ballSelectionItem, menu.ballSelectionItem.transform);
		Tappable(menu.ballSelectionItem.transform, new Vector2(100, 100));
		foreach (FieldInfo f in typeof(GUI_Menu).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Transform parent;
			if (f.GetValue(menu) == null && parentOf.TryGetValue(f.Name, out parent)) {
				// Only null fields named in Panels get blanks. Arrays get 5 entries, except those
				// starting "iapPrice", which get 4.
				f.SetValue(menu, Blank(f.FieldType, f.Name, parent, f.Name.StartsWith("weeklyDatas") ? 5 : f.Name.StartsWith("iapPrice") ? 4 : 5));
			}
		}
		foreach (FieldInfo f in typeof(GUI_Menu).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Component c = f.GetValue(menu) as Component;
			// Buttons and the star get 40 by 12 colliders, which Tappable places on its grid.
			if (c != null && (f.Name.StartsWith("btn") || f.Name == "star")) {
				Tappable(c.transform, new Vector2(40, 12));
			} else if (c != null && f.Name.EndsWith("Bg")) {
				// Backgrounds sit 1 behind their panel with a unit-size collider.
				c.transform.localPosition = new Vector3(0, 0, 1);
				c.gameObject.AddComponent<BoxCollider2D>().size = Vector2.one;
			}
		}
		foreach (WeeklyData row in menu.weeklyDatas) {
			// The five weekly rows move under weeklyHasInternet so they hide along with it.
			row.transform.parent = menu.weeklyHasInternet.transform;
		}
		Under(menu.goMenu.transform, menu.textTitle.transform, menu.textHiscore2.transform);
		Under(menu.goResults.transform, menu.textScore.transform, menu.textHiscore.transform);
		Under(menu.hasMissionContainer, menu.missionTitle.transform, menu.missionDesc.transform, menu.missionProgress.transform, menu.btnMissionSkip);
		Under(menu.btnMissionSkip, menu.missionSkipPrice.transform);
		Under(menu.goShopStartCount, menu.textShopStarCount.transform);
		Under(menu.weeklyNoSocial.transform, menu.textNoSocial.transform);
		Under(menu.weeklyHasInternet.transform, menu.weeklyDataFirst.transform, menu.lastWeekData.transform, menu.textLastWeekReward.transform, menu.textWeeklyTime.transform);
		for (int i = 0; i < menu.iapPriceTexts.Length; i++) {
			// Price text 0 goes to pack 1, 1 to pack 2, 2 to pack 3, and any later one to pack 4.
			// Pack 0 holds the rewarded video text instead.
			menu.iapPriceTexts[i].transform.parent = i == 0 ? menu.btnShopPack1 : i == 1 ? menu.btnShopPack2 : i == 2 ? menu.btnShopPack3 : menu.btnShopPack4;
		}
		menu.textRewardedVideo.transform.parent = menu.btnShopPack0;
	}

	//========================================================
	// HELPERS
	//========================================================

	// A new object under parent holding a component of type T (or a bare Transform).
	static T Child<T>(string name, Transform parent, Vector3 localPosition) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// Set after parenting, so the position is relative to parent.
		go.transform.localPosition = localPosition;
		// Every new GameObject already has a Transform, so it is returned instead of adding a
		// second one.
		if (typeof(T) == typeof(Transform)) {
			return go.transform as T;
		}
		return go.AddComponent<T>();
	}

	// Moves the objects under the given parent, keeping their places.
	static void Under(Transform parent, params Transform[] children) {
		foreach (Transform c in children) {
			c.parent = parent;
		}
	}

	// A collider of the given size, at a height of its own, so that a tap finds it and nothing else.
	static void Tappable(Transform t, Vector2 size) {
		BoxCollider2D box = t.gameObject.AddComponent<BoxCollider2D>();
		box.size = size;
		// Only colliders narrower than 100 move. They fill seven columns from x -180 in steps of
		// 60, while y drops 16 per collider. The eighth, count 7, lands at (-180, 358).
		if (size.x < 100) {
			t.localPosition = new Vector3(-180 + 60 * (tappables % 7), 470 - 16 * tappables, t.localPosition.z);
			tappables++;
		}
	}

	// Fills each empty public field of c with a blank object of its type (arrays get n of them), under parent.
	static void Fill(Component c, Transform parent, int n = 4) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Skips fields declared in namespaced types, such as UnityEngine's own, and those
			// marked HideInInspector.
			if (f.DeclaringType.Namespace != null || f.GetCustomAttribute<HideInInspector>() != null) {
				continue;
			}
			object v = f.GetValue(c);
			// Empty means null, a destroyed Unity object, which tests false, or a zero-length
			// array.
			if (v == null || (v is Object && !(Object)v) || (v is Array && ((Array)v).Length == 0)) {
				object blank = Blank(f.FieldType, f.Name, parent, n);
				// Types Blank cannot make return null and leave the field as it was.
				if (blank != null) {
					f.SetValue(c, blank);
				}
			}
		}
	}

	static object Blank(Type t, string name, Transform parent, int n) {
		if (t.IsArray) {
			Array a = Array.CreateInstance(t.GetElementType(), n);
			for (int i = 0; i < n; i++) {
				// Element names get their index appended, "texts" giving "texts0" and onwards;
				// nested arrays also get n entries.
				a.SetValue(Blank(t.GetElementType(), name + i, parent, n), i);
			}
			return a;
		}
		if (t == typeof(AudioClip)) {
			return new AudioClip(name, 0.5f);
		}
		if (t == typeof(Color)) {
			return Color.white;
		}
		if (t == typeof(bool)) {
			return true;
		}
		// Any type that is neither a Component nor a GameObject, such as int or string, gets null.
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) {
			return null;
		}
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		if (t == typeof(GameObject)) {
			return go;
		}
		if (t == typeof(Transform)) {
			return go.transform;
		}
		// Renderer is abstract, so a MeshRenderer stands in for it.
		Component comp = go.AddComponent(t == typeof(Renderer) ? typeof(MeshRenderer) : t);
		if (comp is TextMesh) {
			((TextMesh)comp).text = name;
			go.AddComponent<MeshRenderer>();
		}
		if (go.GetComponent<Renderer>() != null) {
			// Each renderer gets a material of its own named after the field.
			go.GetComponent<Renderer>().material = new Material { name = name };
		}
		if (comp is MonoBehaviour) {
			// Nested behaviours are filled under their own object with Fill's default of four, not
			// the caller's n.
			Fill(comp, go.transform);
		}
		return comp;
	}
}

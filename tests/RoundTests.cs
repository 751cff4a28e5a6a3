// The start, the tutorial, a round, game over and continue, the results and the FPS counter, played
// through the example, and the rules of a round they rest on.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using MATSDK;
using UnityEngine;
using Xunit;

public class RoundTests {
	static GameMode Mode { get { return Gamelogic.Instance.gameMode; } }
	static Player Ball { get { return SkinManager.Instance.currentSkin.player; } }
	static Zone Z(int i) { return Mode.zones[i]; }
	static string Stars() { return PlayerPrefs.GetInt("Stars", 15).ToString(); }
	static Vector2 V(float x, float y) { return new Vector2(x, y); }

	static void InGame(params string[] prefs) {
		PlayerPrefs.SetInt("Tut5", 1);
		foreach (string kv in prefs) {
			PlayerPrefs.SetInt(kv.Split('=')[0], int.Parse(kv.Split('=')[1]));
		}
		Play.ToMenu();
		Play.Do("tap btnPlay", "wait 2");
	}

	static void Aim(Vector3 dir, float dist) {
		int i = 0;
		for (; i < 1000 && Vector3.Angle(Ball.powerBarContainer.rotation * Vector3.up, dir) > 1; i++) {
			EngineHost.Frame();
		}
		Assert.True(i < 1000);
		float fill = (dist * 2.5f / 0.9545f - 400) / 2100;
		Play.Do("hold " + (2 * fill + Time.deltaTime).ToString(CultureInfo.InvariantCulture), "wait 4");
	}

	static int ThrowAt(Zone z, float past) {
		int score = Mode.GetScore();
		Vector3 d = z.transform.position - Ball.transform.position;
		d.z = 0;
		Aim(d, d.magnitude + past * z.transform.localScale.x);
		return Mode.GetScore() - score;
	}

	static void ToWall(Zone z) {
		Vector3 d = z.transform.position - Ball.transform.position;
		float side = d.x < 0 ? 1 : -1;
		Aim(Quaternion.Euler(0, 0, side * (Vector3.Angle(Vector3.up, d) + z.transform.localScale.x * 20 - 2)) * Vector3.up, 900);
	}

	static void Until(Func<bool> done) {
		for (int i = 0; i < 300 && !done(); i++) {
			Play.Do("wait 0.1");
			Thread.Sleep(10);
		}
		Assert.True(done());
	}

	static void Step(Wall w, Vector2 prev, Vector2 pos, float scale, Vector2 force, Vector2 posAfter, Vector2 forceAfter) {
		bool hit = Vector2.Distance(pos, posAfter) > 0 || Vector2.Distance(force, forceAfter) > 0;
		Assert.Equal(hit, w.ComputeCollision(ref pos, prev, scale, ref force));
		Assert.True(Vector2.Distance(pos, posAfter) < 0.01f && Vector2.Distance(force, forceAfter) < 0.01f, pos + " " + force);
	}

	// Splash fades, plugins set up, scene 1 loaded, menu with highscore, 15 stars, mission 1.
	[Fact] public void Start() => Play.Isolated(typeof(RoundTests), nameof(StartBody));
	static void StartBody() {
		Play.Start("wait 1.2");
		Assert.InRange(UnityEngine.Object.FindObjectsOfType<Splash>()[0].telmemexSplash.material.color.a, 0.1f, 0.9f);
		Play.Do("wait 5.8");
		Assert.False(Play.Shown("SplashCamera"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PluginManager>());
		foreach (string s in new[] { "AppLovin: InitializeSdk", "Chartboost: init", "UnityAds: Initialize", "PlayServices: SignIn", "Billing: QueryProducts" }) {
			Assert.True(Play.Logged(s), s);
		}
		Assert.Equal(1, MATBinding.SessionsMeasured);
		Assert.Subset(Example.Texts().ToHashSet(), new[] { "textHiscore2: 0", "starCount: 15", "missionTitle: MISSION 1 / 150", "missionDesc: Play twice.", "missionProgress: 0 / 2" }.ToHashSet());
		Assert.Empty(EngineHost.Exceptions);
	}

	// The how-to-play loop; taps count once its continue text shows; then stored as done.
	[Fact] public void Tutorial() => Play.Isolated(typeof(RoundTests), nameof(TutorialBody));
	static void TutorialBody() {
		Play.ToMenu();
		Play.Do("tap btnPlay", "wait 4");
		Assert.True(Play.Shown("TutorialAnimHowToPlay"));
		Assert.False(Play.Shown("textContinue"));
		Play.Do("tap", "tap", "wait 8");
		Assert.Equal(0, PlayerPrefs.GetInt("Tut5"));
		Assert.Contains("textContinue: textContinue", Example.Texts());
		Play.Do("tap", "wait 1", "tap", "wait 2");
		Assert.False(Play.Shown("TutorialAnimHowToPlay"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tut5"));
		Play.Throw(1);
		Assert.Equal("2", Play.Text("textScore"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// The bar swings, the ball flies from the held force, lands and scores, a new zone comes, the camera follows; a walled zone is landed on and left.
	[Fact] public void PlayRound() => Play.Isolated(typeof(RoundTests), nameof(PlayRoundBody));
	static void PlayRoundBody() {
		InGame();
		Quaternion bar = Ball.powerBarContainer.rotation;
		Play.Do("wait 0.3");
		Assert.NotEqual(bar, Ball.powerBarContainer.rotation);
		int zones = Mode.zones.Count;
		float cam = Camera.main.transform.position.y;
		Play.Throw(1);
		Assert.InRange(Vector3.Distance(Ball.transform.position, Z(1).transform.position), 0, 60);
		Assert.Equal("2", Play.Text("textScore"));
		Assert.Equal(zones + 1, Mode.zones.Count);
		Assert.True(Camera.main.transform.position.y > cam + 200);
		// A zone with a wall: the ball bounces off it and lands on the zone, then goes on past it.
		Z(2).wall.Init(0.5f);
		Play.Throw(1);
		Assert.Equal("3", Play.Text("textScore"));
		Play.Throw(1);
		Assert.InRange(Vector3.Distance(Ball.transform.position, Z(3).transform.position), 0, 60);
		Assert.True(Mode.GetScore() > 3);
		// Sent straight into a zone's wall, the ball is put back mirrored: the frame after the hit it is farther out than the frame before.
		Wall w = Z(4).wall;
		w.Init(0);
		Vector3 n = Quaternion.Euler(0, 0, 90) * w.transform.right;
		n *= Mathf.Sign(Vector3.Dot(Ball.transform.position - w.transform.position, n));
		float reach = Mathf.Abs(w.transform.lossyScale.y) * 0.5f + 17.5f * Ball.transform.localScale.x;
		Ball.transform.position = w.transform.position + n * (reach + 5);
		Ball.Throw(n * -2200, 0, Ball.transform.localScale.x);
		float[] d = new float[3];
		for (int i = 0; i < 3; i++) {
			if (i > 0) EngineHost.Frame();
			d[i] = Vector3.Dot(Ball.transform.position - w.transform.position, n);
		}
		Assert.True(d[1] < reach && d[2] > d[0], string.Join(" ", d));
		Assert.Empty(EngineHost.Exceptions);
	}

	// A miss shows the offer and its price; paying doubles the price and puts the ball back; waiting ends the run.
	[Fact] public void GameOverAndContinue() => Play.Isolated(typeof(RoundTests), nameof(GameOverAndContinueBody));
	static void GameOverAndContinueBody() {
		InGame();
		Vector3 start = Ball.transform.position;
		Play.Throw(0.5f);
		Assert.True(Play.Shown("goContinue"));
		Assert.Equal("1", Play.Text("continuePrice"));
		Assert.Equal("15", Play.Text("continueStarCount"));
		Play.Do("tap goContinue", "wait 1");
		Assert.Equal("14", Stars());
		Assert.True(Vector3.Distance(start, Ball.transform.position) < 1);
		Play.Throw(0.5f);
		Assert.Equal("2", Play.Text("continuePrice"));
		Play.Do("wait 6");
		Assert.Equal(Gamelogic.eState.results, Gamelogic.Instance.state);
		Assert.True(Play.Shown("goResults"));
		Assert.Equal("14", Stars());
		Assert.Empty(EngineHost.Exceptions);
	}

	// Score and highscore shown, new highscore stored and submitted, weekly score sent, mission level-up, no ad before the 10th play.
	[Fact] public void Results() => Play.Isolated(typeof(RoundTests), nameof(ResultsBody));
	static void ResultsBody() {
		PlayerPrefs.SetFloat("msnpr", 1);
		InGame("Sc=1");
		Play.Throw(1);
		Play.Throw(0.5f);
		Play.Do("wait 6");
		Assert.True(Play.Shown("goResults"));
		Assert.Equal("2", Play.Text("textScore"));
		Assert.Equal("2", Play.Text("textHiscore"));
		Assert.Equal(2, PlayerPrefs.GetInt("Sc"));
		Assert.Equal(2, PlayServices.Scores[PlatformData.Leaderboards[0]]);
		Assert.Equal("MISSION 2 / 150", Play.Text("missionTitle"));
		Until(() => Gamelogic.Instance.userResults.Any(u => u.score == 2 && u.name == PlayServices.PlayerName));
		Assert.False(Play.Logged("INTERSTITIAL"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// The FPS display with ms, FPS and screen size.
	[Fact] public void FpsCounter() => Play.Isolated(typeof(RoundTests), nameof(FpsCounterBody));
	static void FpsCounterBody() {
		Play.ToMenu();
		Assert.Matches(@"^\d+\.\dms \d+\.\d\dFPS +1080x1920$", GameObject.Find("FPS Display").GetComponent<GUIText>().text);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Scoring: next zone +1, perfect +1+n (n growing), skip one x3, skip two (the zone moved onto the path) x10; the third perfect in a row gives a star.
	[Fact] public void ScoringRules() => Play.Isolated(typeof(RoundTests), nameof(ScoringRulesBody));
	static void ScoringRulesBody() {
		InGame();
		Assert.Equal(1, ThrowAt(Z(1), 55));
		Assert.Equal(3 + 1, ThrowAt(Z(3), 0));
		Assert.Equal(1 + 2, ThrowAt(Z(4), 0));
		Assert.Equal("15", Stars());
		Vector3 p = Z(6).transform.position;
		Z(6).transform.position = Z(7).transform.position;
		Z(7).transform.position = p;
		Assert.Equal(10 + 3, ThrowAt(Z(7), 0));
		Assert.Equal("16", Stars());
		Assert.Equal("21", Play.Text("textScore"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// A bounce off either side wall counts for a hit-the-wall mission.
	[Fact] public void SideWallBounce() => Play.Isolated(typeof(RoundTests), nameof(SideWallBounceBody));
	static void SideWallBounceBody() {
		InGame("msncl=37");
		ToWall(Z(1));
		Assert.True(Ball.didCollideWithWallSinceThrow);
		Assert.Equal(1, Gamelogic.Instance.MissionSystem.GetCurrentMissionProgress());
		Play.Do("tap goContinue", "wait 1");
		ThrowAt(Z(1), 0);
		ToWall(Z(2));
		Assert.InRange(Ball.transform.position.x, -280, 280);
		Assert.Equal(2, Gamelogic.Instance.MissionSystem.GetCurrentMissionProgress());
		Assert.True(Play.Logged("Mission 37 completed!"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Wall.ComputeCollision: a step into the wall (either side, any ball size, turned wall) puts the ball back mirrored and turns the force; other steps change nothing.
	[Fact] public void WallCollision() => Play.Isolated(typeof(RoundTests), nameof(WallCollisionBody));
	static void WallCollisionBody() {
		Wall wall = new GameObject("wall", typeof(Wall)).GetComponent<Wall>();
		wall.transform.position = new Vector3(0, 100, 0);
		wall.transform.localScale = new Vector3(120, 10, 1);
		Step(wall, V(0, 60), V(0, 95), 1, V(30, 500), V(0, 60), V(30, -500));
		Step(wall, V(0, 140), V(0, 105), 1, V(0, -500), V(0, 140), V(0, 500));
		Step(wall, V(0, 40), V(0, 70), 2, V(0, 500), V(0, 50), V(0, -500));
		Step(wall, V(0, 60), V(0, 95), 1, V(0, -100), V(0, 60), V(0, -100));
		Step(wall, V(0, 20), V(0, 50), 1, V(0, 500), V(0, 50), V(0, 500));
		Step(wall, V(0, 85), V(0, 95), 1, V(0, 500), V(0, 95), V(0, 500));
		Step(wall, V(100, 60), V(100, 95), 1, V(0, 500), V(100, 95), V(0, 500));
		wall.transform.rotation = Quaternion.Euler(0, 0, 90);
		Step(wall, V(-40, 100), V(-5, 100), 1, V(500, 0), V(-40, 100), V(-500, 0));
	}

	// Continue offer without enough stars: the shop opens (offer paused), stars are checked again when it closes; a tap elsewhere ends the run.
	[Fact] public void ContinueWithoutStars() => Play.Isolated(typeof(RoundTests), nameof(ContinueWithoutStarsBody));
	static void ContinueWithoutStarsBody() {
		InGame("Stars=0");
		Play.Throw(0.5f);
		Play.Do("tap goContinue", "wait 7");
		Assert.True(Play.Shown("GUI_Shop"));
		Play.Do("tap btnShopBack", "wait 1.5");
		Assert.True(Play.Shown("goContinue"));
		Play.Do("tap goContinue", "wait 1.5", "tap btnShopPack0", "wait 2", "tap btnStarRewardBack", "wait 1.5");
		Assert.Equal("5", Stars());
		Play.Do("tap btnShopBack", "wait 1.5");
		Assert.False(Play.Shown("goContinue"));
		Assert.Equal("4", Stars());
		Assert.Equal(Gamelogic.eState.ingame, Gamelogic.Instance.state);
		Play.Throw(0.5f);
		Assert.Equal("2", Play.Text("continuePrice"));
		Play.Do("tap redLineLeft", "wait 1.5");
		Assert.Equal(Gamelogic.eState.results, Gamelogic.Instance.state);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Results after the 10th play: every 10th asks for a review on the device (no ad), not again within its hours, others show AppLovin's interstitial, else Chartboost's;
	// a score under the highscore is neither stored nor submitted.
	[Fact] public void ResultsBranches() => Play.Isolated(typeof(RoundTests), nameof(ResultsBranchesBody));
	static void ResultsBranchesBody() {
		InGame("Plays=19", "Sc=5");
		Play.Throw(0.5f);
		Play.Do("tap redLineLeft", "wait 2");
		Assert.False(Play.Logged("INTERSTITIAL"));
		Assert.Contains("AndroidJava com.game.core.CorePlugin.showReviewPrompt(\"RATE OUR GAME\", \"Please help us bringing new updates by giving it 5 stars.\")", Play.Log);
		Assert.NotEqual("no", PlayerPrefs.GetString("LastRate", "no"));
		Play.Do("tap btnPlay", "wait 2", "net off");
		Play.Throw(0.5f);
		Play.Do("tap redLineLeft", "wait 2");
		Assert.True(Play.Logged("AppLovin: ShowInterstitial"));
		Assert.False(Play.Logged("SHOWING CHARTBOOST"));
		Play.Do("tap btnPlay", "wait 2", "net on");
		Play.Throw(0.5f);
		Play.Do("tap redLineLeft", "wait 2");
		Assert.True(Play.Logged("Chartboost: show interstitial Static"));
		Assert.Equal(22, PlayerPrefs.GetInt("Plays"));
		Assert.Equal(5, PlayerPrefs.GetInt("Sc"));
		Assert.Single(Play.Log, l => l.Contains("ReportScore"));
		PlayerPrefs.SetInt("Plays", 29);
		Play.Do("tap btnPlay", "wait 2");
		Play.Throw(0.5f);
		Play.Do("tap redLineLeft", "wait 2");
		Assert.Single(Play.Log, l => l.Contains(".showReviewPrompt("));
		Assert.Empty(EngineHost.Exceptions);
	}
}

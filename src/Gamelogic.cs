/*
 * Runs the game's top-level flow as a single scene-wide instance: it switches between menu,
 * in-game and results screens behind a full-screen fade, and persists player progress, options and
 * purchases in PlayerPrefs. Weekly tournament data moves through a shared web request handler. A
 * score is kept as pending locally, sent to the server, then confirmed when the server returns a
 * user id, after which the leaderboard is fetched and any unclaimed reward is reported. Plugin
 * events for purchases, social login and missions are wired up at startup and feed back into the
 * same state, stars and menu refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Other scripts reach this component through the static Instance field, which Awake assigns, so
/// only one should exist in a scene.
/// </summary>
public class Gamelogic : MonoBehaviour {

	public const int UPDATE_VERSION = 1;
    /// <summary>
    /// Free-skin trial length in seconds, compared against the time elapsed since the start stored
    /// under "htfk".
    /// </summary>
    public const int TRIAL_TIME = 7200; // 2 hours

	public enum eState{
		menu,
		ingame,
		results,
	}
	public static Gamelogic Instance;
	public AudioSource music;
	public Transform vignette;
	public MeshRenderer fader;
	[HideInInspector]
	public eState state;

	[HideInInspector]
	public GameMode gameMode;
	
	//Mission System
	private MissionSystem missionSystem;
	/// <summary>
	/// Set by the mission system's completion event during play and consumed, then cleared, when
	/// the results screen is built.
	/// </summary>
	private bool missionCompleted = false;
	public MissionSystem MissionSystem{ get{ return missionSystem; } }

    [HideInInspector]
    public List<UserData> userResults = new List<UserData>();

    public UserData BestPlayer = new UserData();

    [HideInInspector]
	public int weeklyRanking;
    /// <summary>
    /// Unix time in seconds taken from the leaderboard reply's "stime" field; 0 means no reply has
    /// supplied it yet.
    /// </summary>
    private int lastUpdatedWeeklyLdbd = 0;

	/// <summary>
	/// Guards ChangeState so overlapping transitions queue up instead of running at the same time.
	/// </summary>
	private bool isStateChanging = false;
	/// <summary>
	/// Shared stop signal between MusicFadeIn and MusicFadeOut, so starting one fade ends any fade
	/// already running.
	/// </summary>
	private bool cancelMusicFade = false;
	
	[HideInInspector]
	public int dailyStarBonus;

	//========================================================
	//========================================================
	// INITIALIZATION
	//========================================================
	
	void Awake(){
		// Assigned in Awake so other components can use Instance in their Start, which Unity runs
		// after every Awake.
		Instance = this;
		gameMode = GetComponent<GameMode>();
		
		//Initialize Mission System.
		missionSystem = new MissionSystem();
		missionSystem.OnMissionCompleted += OnMissionCompleted;
		// Ends a turn once at startup, before any play, so the mission system starts from a
		// settled state.
		missionSystem.EndTurn();
		
		Application.targetFrameRate = 55;
		// Unity applies targetFrameRate only while vSyncCount is 0, so both lines are needed for
		// the 55 fps cap.
		QualitySettings.vSyncCount = 0;
		
		//Initialize Vignette
		float ww = Instance.GetScreenWidth()*0.5f;
		float hh = Instance.GetScreenHeight()*0.5f;
		// Scales the vignette to the logical screen size plus one unit in each direction, e.g.
		// 1820 by 1024 becomes 1821 by 1025.
		vignette.localScale = new Vector3(ww*2+1,hh*2+1,1);
		
		//Initialize inapp purchases
		if(!PlayerPrefs.HasKey("Finger")){
			// Seeds the key with the same value SetUltimatePack(false) writes, so HasUltimatePack
			// reports false until a purchase.
			PlayerPrefs.SetInt("Finger",7251);
		}
	}
	
	void Start () {
		// Covers a login that finished before this handler was subscribed below, which the
		// OnLoggedIn event would not report.
		if(PluginManager.social.IsLoggedIn(eSocialAdapter.GooglePlayServices)){
			OnSocialLoggedIn(eSocialAdapter.GooglePlayServices);
		}

		// Each handler is removed before it is added so it stays attached once, even if this
		// subscription code runs again.
		PluginManager.iap.OnPurchaseSuccess -= OnPurchaseSuccess;
		PluginManager.iap.OnPurchaseSuccess += OnPurchaseSuccess;
		PluginManager.iap.OnPurchaseFailed -= OnPurchaseFailed;
		PluginManager.iap.OnPurchaseFailed += OnPurchaseFailed;
		PluginManager.iap.OnPurchaseCancelled -= OnPurchaseCancelled;
		PluginManager.iap.OnPurchaseCancelled += OnPurchaseCancelled;
		PluginManager.iap.OnRestorePurchasesFailed -= OnRestorePurchasesFailed;
		PluginManager.iap.OnRestorePurchasesFailed += OnRestorePurchasesFailed;
		PluginManager.iap.OnRestorePurchasesSuccess -= OnRestorePurchasesSuccess;
		PluginManager.iap.OnRestorePurchasesSuccess += OnRestorePurchasesSuccess;
		PluginManager.social.OnLoggedIn -= OnSocialLoggedIn;
		PluginManager.social.OnLoggedIn += OnSocialLoggedIn;
		
		// The menu transition starts with the fader fully opaque, so the first frame shows no
		// unfaded menu.
		StartCoroutine(ChangeState(eState.menu));
		SetLastLoginDate(DateTime.Now);
    }
	
	void OnDestroy(){
		PluginManager.iap.OnPurchaseSuccess -= OnPurchaseSuccess;
		PluginManager.iap.OnPurchaseFailed -= OnPurchaseFailed;
		PluginManager.iap.OnPurchaseCancelled -= OnPurchaseCancelled;
		PluginManager.iap.OnRestorePurchasesFailed -= OnRestorePurchasesFailed;
		PluginManager.iap.OnRestorePurchasesSuccess -= OnRestorePurchasesSuccess;
		PluginManager.social.OnLoggedIn -= OnSocialLoggedIn;
	}
    
	//========================================================
	//========================================================
	// APPLICATION STUFFS
	//========================================================
    
    void OnApplicationPause(bool pause) {
		// When user home's the game and comeback
        if(pause) {
            this.MissionSystem.SaveMissionProgress();
			
			// A weekly score above 0 means the player appears in the last fetched leaderboard, so
			// a tournament-end notification is worth scheduling.
			if (GetMyWeeklyHighScore() > 0) {
				TimeSpan ts = remainingTimeToWeeklyLbd();
				// TimeSpan.MinValue, returned when no server time is known, also falls here, so
				// only a known, still-running tournament is scheduled.
				if (ts > TimeSpan.Zero ) {
					SetWeeklyTournamentNotification(ts);
					// With the tournament notification set, the daily bonus reminder is pushed to
					// the 9am two days out instead of the next day.
					SetDailyBonusNotification(2);
				} else {
					SetDailyBonusNotification(1);
				}
			} else {
				SetDailyBonusNotification(1);
			}
			
			if(PluginManager.analytics != null){
				PluginManager.analytics.TrackEvent(eEvent.AppToBackground);// <-- USER HOMES THE GAME
			}
        } else {
			if(PluginManager.analytics != null){
				PluginManager.analytics.TrackEvent(eEvent.AppFromBackground);// <-- RESUME<COMEBACK>
			}
		}
    }

    //========================================================
    //========================================================
    // Weekly Ranking (API)
    //========================================================

    // Get Weekly leaderboard
    public void GetWeeklyLeaderboard(){
        Debug.Log ("GetWeeklyLeaderboard");
		// Offline calls return silently with no callback, so the menu keeps whatever leaderboard
		// it already has.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// Parameters accumulate on the shared handler and are sent by StartRequest, so they
			// must be added right before it and in the same call.
			WebRequestHandler.Instance.AddParams ("cmd", (int)eServerCommands.USER_ListTop500 + "" );
			WebRequestHandler.Instance.AddParams ("gcId", PluginManager.social.GetID ());
			WebRequestHandler.Instance.StartRequest (WebRequestHandler.HOST_URL_USER_CMD, OnWeeklyLeaderboard );
		}
    }

    public List<UserData> GetMyWeeklyLeaderboard(){
        return userResults;
    }

    public void GetLastWeekResult(){
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			WebRequestHandler.Instance.AddParams ("cmd", (int)eServerCommands.USER_GetLastWeekResult + "" );
			WebRequestHandler.Instance.AddParams ("gcId", PluginManager.social.GetID ());
			WebRequestHandler.Instance.StartRequest (WebRequestHandler.HOST_URL_USER_CMD, OnLastWeekResult );
		}
    }

    /// <summary>
    /// Decodes the reply's "data" field as an integer and only logs it; res stays 0 when the field
    /// is missing or not numeric.
    /// </summary>
    private void OnLastWeekResult(ResponseMsg msg){
        if (msg != null) {
            if (msg.errorCode == 0) {
                Hashtable table = (Hashtable)MiniJSON.JsonDecode (msg.data);

                int res = 0;
                if (table != null && table["data"] != null)
                    int.TryParse(table["data"].ToString(), out res);
                
                Debug.Log ("OnLastWeekResult -> res: " + res);
            } else {
                Debug.Log ("OnLastWeekResult -> error: " + msg.errorCode);
            }
        }
    }

	/// <summary>
	/// The best unsent score is kept under "z_need_send_wkly_score" and the last score the server
	/// accepted under "z_wkly_score". For example, with 0 pending and 120 accepted, a score of 100
	/// returns early; a score of 150 is stored as pending and sent. forceSend skips that comparison
	/// so a pending score is resent, which is how login calls it with 0.
	/// </summary>
	public void SendScoreToWeeklyLB(int score, bool forceSend = false){
        int maxScore = PlayerPrefs.GetInt ("z_need_send_wkly_score", 0);

        if (score > maxScore) {
            maxScore = score;
        }

		if(!forceSend){
			int myScore = PlayerPrefs.GetInt ("z_wkly_score", 0);

			if (myScore >= maxScore || maxScore < 0) {
				return;
			}
		}

		// The pending score is saved before the social and network checks so a send that cannot
		// happen now is retried on a later call.
		PlayerPrefs.SetInt ("z_need_send_wkly_score", maxScore);

		if (PluginManager.social == null)
			return;

		if (PluginManager.social.GetMe () == null)
			return;
		
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			WebRequestHandler.Instance.AddParams ("cmd", (int)eServerCommands.USER_SendHighScore + "" );
			WebRequestHandler.Instance.AddParams ("gcId", PluginManager.social.GetID ());
			WebRequestHandler.Instance.AddParams ("score", maxScore  + "" );
			WebRequestHandler.Instance.AddParams ("name", PluginManager.social.GetMe ().name );

            WebRequestHandler.Instance.StartRequest (WebRequestHandler.HOST_URL_USER_CMD, OnSendScore );
		}
	}

    /// <summary>
    /// Gives the time until one day after the server's last "stime", e.g. stime at 10:00 UTC and
    /// now at 16:00 UTC leaves 18 hours. Returns TimeSpan.MinValue when no time is known or the
    /// calculation throws; callers treat it as already over.
    /// </summary>
    public TimeSpan remainingTimeToWeeklyLbd() {
        if(lastUpdatedWeeklyLdbd == 0){
            return TimeSpan.MinValue;
        }

        try {
            DateTime origDate = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            origDate = origDate.AddSeconds (lastUpdatedWeeklyLdbd);
            DateTime nextLbd = origDate.AddDays(1);

            return nextLbd.Subtract (System.DateTime.UtcNow);
        } catch (System.Exception e) {
            Debug.Log ("Exception - " + e.ToString ());
        }
        return TimeSpan.MinValue;
    }

    /// <summary>
    /// Parses each leaderboard entry into userResults, stores the server time, and reads the best
    /// player. If the player's entry shows a previous rank with rewarded 0, it clears the accepted
    /// weekly score and asks the server to mark the reward. A parse exception stops the loop,
    /// leaving the entries read so far in the list.
    /// </summary>
    private void OnWeeklyLeaderboard(ResponseMsg msg){
        if (msg != null) {
            if (msg.errorCode == 0) {
                Hashtable table = (Hashtable)MiniJSON.JsonDecode (msg.data);

                if (table == null || table ["data"] == null)
                    return;
                
                ArrayList al = (ArrayList)table ["data"];

                if (al != null) {

                    if (al.Count > 0) {
                        userResults.Clear ();
                    }

                    try {
                        for (int i = 0; i < al.Count; i++) {
                            UserData user = new UserData ();
                            user._id = int.Parse (((Hashtable)al [i]) ["_id"].ToString ());
                            user.score = int.Parse (((Hashtable)al [i]) ["score"].ToString ());
                            user.lastScore = int.Parse (((Hashtable)al [i]) ["lastScore"].ToString ());
                            user.name = ((Hashtable)al [i]) ["name"].ToString ();
                            user.lastRank = int.Parse (((Hashtable)al [i]) ["lastRank"].ToString ());
                            user.rank = int.Parse (((Hashtable)al [i]) ["rank"].ToString ());
                            user.rewarded = int.Parse (((Hashtable)al [i]) ["rewarded"].ToString ());
                            userResults.Add (user);
                        }

                        if (table ["stime"] != null) {
                            lastUpdatedWeeklyLdbd = (int)double.Parse (table ["stime"].ToString ());
                        }
                    } catch (System.Exception e) {
                        Debug.Log ("Exception - " + e.ToString ());
                    }
                }

                // find me
                int rank = -1;
                // Defaults of rank -1 and rewarded 1 mean no reward is granted unless the player's
                // own entry is found.
                int rewarded = 1;

                int myId = PlayerPrefs.GetInt ("z_wk_user_id", 0);
                for (int i = 0; i < userResults.Count; i++) {
                    if (userResults [i]._id == myId) {
                        // lastRank, not the current rank, decides the reward, since the reward is
                        // for the finished period.
                        rank = userResults [i].lastRank;
                        rewarded = userResults [i].rewarded;
                        break;
                    }
                }

                // find best player
                if (table ["bestPly"] != null) {
                    try {
                        Hashtable tBest = (Hashtable)table ["bestPly"];
                        BestPlayer.score = int.Parse (tBest ["score"].ToString ());
                        BestPlayer.name = tBest ["name"].ToString ();
                        BestPlayer.rank = 1;

                    } catch (System.Exception e) {
                        Debug.Log ("Exception - " + e.ToString ());
                    }
                }

                Debug.Log ("UserResults arrived - " + userResults.Count + " " + rank + " " + rewarded + " " + PlayerPrefs.GetInt ("z_wk_user_id", 0));
                
                if (rank > 0 && rewarded == 0) {
                    // Resetting the accepted score lets any new score in the next period be sent,
                    // since SendScoreToWeeklyLB only sends scores above it.
                    PlayerPrefs.SetInt ("z_wkly_score", 0);
                    GiveWeeklyRankingReward (rank);
                }

                GUI_Menu.Instance.RefreshWeeklyRankingData ();
            } else {
                Debug.Log ("OnWeeklyLeaderboard -> error: " + msg.errorCode);
            }
        }
    }

	private void OnSendScore(ResponseMsg msg){
		if (msg != null) {
			if (msg.errorCode == 0) {
                Hashtable table = (Hashtable)MiniJSON.JsonDecode (msg.data);

                int res = 0;

                if (table != null && table["data"] != null) {
                    int.TryParse (table ["data"].ToString (), out res);

                    Debug.Log ("OnSendScore -> res: " + res);    
                    // A positive result is the server's user id for this player; the pending score
                    // then becomes the accepted one and pending is cleared.
                    if (res > 0) {
                        PlayerPrefs.SetInt ("z_wk_user_id", res);
                        int mNeedScore = PlayerPrefs.GetInt ("z_need_send_wkly_score", 0);
                        PlayerPrefs.SetInt ("z_wkly_score", mNeedScore);
                        PlayerPrefs.SetInt ("z_need_send_wkly_score", 0);
                    }
                }
			} else {
				Debug.Log ("OnSendScore -> error: " + msg.errorCode );
			}
		}

        // Runs after success, error and even a null reply, so the leaderboard is refreshed after
        // every send attempt.
        GetWeeklyLeaderboard ();
	}

	public void updateUserWeeklyReward(int rank){
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			WebRequestHandler.Instance.AddParams ("cmd", (int)eServerCommands.USER_UpdateReward + "" );
			WebRequestHandler.Instance.AddParams ("gcId", PluginManager.social.GetID() );
			WebRequestHandler.Instance.AddParams ("rewarded", 1 + "");
			WebRequestHandler.Instance.AddParams ("rank", rank + "");
			WebRequestHandler.Instance.StartRequest (WebRequestHandler.HOST_URL_USER_CMD, OnRewardUpdated );
		}
	}

	private void OnRewardUpdated(ResponseMsg msg){
		if (msg != null) {
			if (msg.errorCode == 0) {
				Debug.Log ("OnRewardUpdated -> res: " ) ;

                Hashtable table = (Hashtable)MiniJSON.JsonDecode (msg.data);

                int res = 0;
                if (table != null && table["data"] != null) {
                    int.TryParse (table ["data"].ToString (), out res);
                    // Whatever integer the server returns in "data" is stored in weeklyRanking; a
                    // missing field leaves the previous value.
                    weeklyRanking = res;
                }
			} else {
				Debug.Log ("OnRewardUpdated -> error: " + msg.errorCode );
			}
		}
	}

	//========================================================
	//========================================================
	// AUX FUNCTIONS
	//========================================================
	
	public int GetScreenWidth(){
		 // Height is fixed at 1024 logical units and width follows the aspect ratio, e.g.
		 // 1920x1080 gives 1024/1080*1920 = 1820 after truncation.
		 return (int)(1024.0f/Screen.height*Screen.width);
	}
	public int GetScreenHeight(){
		 return 1024;
	}
	
	
	//========================================================
	//========================================================
	// STATE CHANGE
	//========================================================
	
	public IEnumerator ChangeState(eState st){
		while(isStateChanging){
			yield return new WaitForEndOfFrame();
		}
		isStateChanging = true;
		state = st;
		fader.gameObject.SetActive(true);
		
		// The menu skips the fade-in and goes opaque at once; other states fade in over about half
		// a second first.
		if(state == eState.menu){
			Color c = fader.material.color;
			c.a = 1;
			fader.material.color = c;
		} else {
			yield return StartCoroutine(Fade(true));
		}
		GUI_Menu.Instance.gameObject.SetActive(false);
		GUI_Ingame.Instance.gameObject.SetActive(false);
		SkinManager.Instance.currentSkin.ingameObject.SetActive(false);
		
		switch(state){
			case eState.menu:
				Camera.main.backgroundColor = SkinManager.Instance.currentSkin.backgroundColor;
				GUI_Menu.Instance.gameObject.SetActive(true);
				GUI_Menu.Instance.SetToMenu(true);
				GUI_Menu.Instance.SetScore(0,GetHighscore());
				GUI_Menu.Instance.SetMission();
				gameMode.enabled = false;
												
				if(IsSoundOn()&&music != null){
					music.Play();
				}

				StartCoroutine(CheckDailyBonus());
				break;
			case eState.ingame:				
				missionSystem.EndTurn();

				PluginManager.ads.CacheFullscreenAd(eAdNetwork.Chartboost,"Static");
				PluginManager.ads.CacheFullscreenAd(eAdNetwork.Chartboost,"Video");
				PluginManager.ads.CacheFullscreenAd(eAdNetwork.AppLovin);
				
				if(IsTutorialCompleted()){
					// Play count grows only after the tutorial, so tutorial runs don't count
					// toward achievements, ads or review prompts.
					SetPlayCount(GetPlayCount()+1);
				} else {
					StartCoroutine(MusicFadeOut(2));
				}

				// Achievement progress is a percentage of a play target, e.g. 5 plays reports 50
				// for the 10-play one and 10 for the 50-play one.
				PluginManager.social.ReportAchievement(eAchievement.CasualPlayer, GetPlayCount()/10.0f*100f);
				PluginManager.social.ReportAchievement(eAchievement.SeriousPlayer, GetPlayCount()/50.0f*100f);
				PluginManager.social.ReportAchievement(eAchievement.HardcorePlayer, GetPlayCount()/100.0f*100f);

				GUI_Ingame.Instance.SetMission();
				GUI_Ingame.Instance.gameObject.SetActive(true);
				StartCoroutine(gameMode.Init());
				gameMode.enabled = true;
				SkinManager.Instance.currentSkin.ingameObject.SetActive(true);
				
				// ANalytics
				Dictionary<string,string> par = new Dictionary<string, string>();
				par.Add("StarsOwned",GetStars().ToString());
				
				int currBallIndex = BallManager.instance.GetCurrentBallIndex();
				// -2 and -1 are the ball manager's markers for random and default; any other
				// negative index is logged as missing.
				if(currBallIndex == -2){
					par.Add("Ball","Random");
				} else if(currBallIndex == -1){
					par.Add("Ball","Default");
				} else if(currBallIndex >= 0){
					par.Add("Ball",BallManager.instance.GetCurrentBall().name);
				} else {
					par.Add("Ball","NO SUCH BALL");
				}				
				
				PluginManager.analytics.TrackEvent(eEvent.StartGame,par);
				break;
			case eState.results:
				Camera.main.backgroundColor = SkinManager.Instance.currentSkin.backgroundColor;
				if(IsTutorialCompleted()){
					int playCount = GetPlayCount();
					// Prompts start after 10 plays for players without the pack. For example, play
					// 20 asks for a review, play 13 (13 % 5 == 3) shows a video-first ad, and play
					// 14 shows a static-first ad.
					if(!HasUltimatePack() && GetPlayCount()>10){
						bool showRateNow = (playCount%10==0);
						if(showRateNow){
							PluginManager.core.AskForReview(1,0.2f,0.5f,"RATE OUR GAME","Please help us bringing new updates by giving it 5 stars.");
						} else {
							if(playCount%5==3){
								ShowAd(true);	
							} else {
								ShowAd(false);
							}
						}
					}
					
					// HighScore
					int score = gameMode.GetScore();
					int hiscore = GetHighscore();
					
					// A tie with the stored high score also counts, so the same score is saved and
					// submitted again.
					bool isHigh = score>=hiscore;
					if(isHigh){
						hiscore = score;
						SetHighscore(score);
						par = new Dictionary<string, string>();
						par.Add("HighScore",hiscore.ToString());
						PluginManager.analytics.TrackEvent(eEvent.Highscore,par);
                        PluginManager.social.SubmitScore(eSocialAdapter.GooglePlayServices, eLeaderboard.HiScore, hiscore);
					}


                    // Every finished game's score goes to the weekly path, which decides itself
                    // whether it beats what the server already has.
                    SendScoreToWeeklyLB(score);
                    // LogEvent
					Dictionary<string,string> par1 = new Dictionary<string, string>();
					par1.Add("Score",score.ToString());
					par1.Add("NumPerfect",gameMode.GetNPerfect().ToString());
					PluginManager.analytics.TrackEvent(eEvent.LoseGame,par1);
					
					// Mission System
					MissionSystem.EndTurnLevelUpOnly();
					
					
					// GUI
		        	GUI_Menu.Instance.gameObject.SetActive(true);
					GUI_Menu.Instance.SetToMenu(false);
					GUI_Menu.Instance.SetScore(score,hiscore);
					GUI_Menu.Instance.SetMission();
					
					gameMode.Clear ();
					gameMode.enabled = false;

					// Reads the flag set by OnMissionCompleted during play; ball unlocks are
					// checked only when a mission finished, skin trial expiry only when none did.
					if(missionCompleted){
						missionCompleted = false;
						CheckUnlockedBall();
						Dictionary<string, string> par11 = new Dictionary<string, string>();
						par11.Add("Level", missionSystem.CurrentLevel.ToString());
						PluginManager.analytics.TrackEvent(eEvent.MissionCompleted, par11);
					} else {
						CheckFreeSkins();
					}
				} else {
					// After the tutorial run the results screen is skipped: the tutorial is marked
					// done and a real game starts as soon as this transition ends.
					gameMode.Clear ();
					SetTutorialCompleted();
					StartCoroutine(ChangeState(eState.ingame));
				}
				break;
		}
		yield return StartCoroutine(Fade(false));
		
		fader.gameObject.SetActive(false);
		isStateChanging = false;
	}
	
	public void CheckUnlockedBall(){
        // Unlock popups come at levels 6, 11, 16 and every 5 after, since those are the levels
        // above 5 that leave remainder 1 when divided by 5.
        if (MissionSystem.CurrentLevel > 5 && MissionSystem.CurrentLevel % 5 == 1)
        {
            int id = BallManager.instance.GetLastUnlockedBallIndex(MissionSystem.CurrentLevel);
            if (id >= 0)
    	        StartCoroutine(GUI_Menu.Instance.ShowBallUnlockedPopup(id));
        }
	}
	
	/// <summary>
	/// Shown once: after the trial has run out, for players without the pack, it resets to skin 0
	/// and marks the popup shown so it never repeats.
	/// </summary>
	public void CheckFreeSkins(){
		bool shownTheTrial = HasTriedFreeSkins();
		bool shownThePopup = IsFreeSkinsOverPopupShown();
		bool bought = HasUltimatePack();
		if(shownTheTrial && !shownThePopup && !bought){
			SetFreeSkinsOverPopupShown();
			SkinManager.Instance.SetSkin(0);
			StartCoroutine(GUI_Menu.Instance.ShowSkinTrialOver());
		}
	}
	//========================================================
	//========================================================
	// PLAYER STUFFS
	//========================================================
	
	public int GetStars(){
		// New players start with 15 stars, the default when the key is absent.
		return PlayerPrefs.GetInt("Stars",15);
	}
	public void AddStars(int val){
		// Refreshes the menu right away so the displayed count matches the stored one.
		PlayerPrefs.SetInt("Stars",GetStars()+val);
		GUI_Menu.Instance.RefreshStars();
	}
	
	public int GetHighscore(){
		return PlayerPrefs.GetInt("Sc",0);
	}
	public void SetHighscore(int val){
		PlayerPrefs.SetInt("Sc",val);
	}
	
	public int GetPlayCount(){
		return PlayerPrefs.GetInt("Plays",0);
	}
	public void SetPlayCount(int val){
		PlayerPrefs.SetInt("Plays",val);
	}
	
	public int GetAllTimePerfectCount(){
		return PlayerPrefs.GetInt("Atpc",0);
	}
	public void SetAllTimePerfectCount(int val){
		PlayerPrefs.SetInt("Atpc",val);
	}
	public int GetAllTimeSkipCount(){
		return PlayerPrefs.GetInt("Atsc",0);
	}
	public void SetAllTimeSkipCount(int val){
		PlayerPrefs.SetInt("Atsc",val);
	}
	public int GetAllTimeContinueCount(){
		return PlayerPrefs.GetInt("Bfcc",0);
	}
	public void SetAllTimeContinueCount(int val){
		PlayerPrefs.SetInt("Bfcc",val);
	}
	
	public bool IsSoundOn(){
		return PlayerPrefs.GetInt("OptS",1)==1;
	}
	public void SetRemoveAds(int i)
	{
		Debug.Log("SetRemoveAdws:"+i.ToString());
		PlayerPrefs.SetInt("aaa",i);
	}
	public bool IsAdsRemoved()
	{
		return PlayerPrefs.GetInt("aaa",0)==1;
	}
	public bool IsTutorialCompleted(){
		return PlayerPrefs.GetInt("Tut5",0) == 1;
	}
	public void SetTutorialCompleted(){
		PlayerPrefs.SetInt("Tut5",1);
	}
	public void SetSoundOn(bool s){
		PlayerPrefs.SetInt("OptS",s?1:0);
		if(music!=null){
			if(s){
				music.Play();	
			} else {
				music.Stop();
			}
		}
	}
	
	// ULTIMATE PACK
	public bool HasUltimatePack(){
		// Only the exact value SetUltimatePack(true) writes counts as owned; any other stored
		// value reads as not owned.
		return PlayerPrefs.GetInt("Finger",0)==6584;
	}
	public void SetUltimatePack(bool b){
		PlayerPrefs.SetInt("Finger",b?6584:7251);
	}
	
	// LOGIN BONUS
	public DateTime GetLastLoginDate(){
		// The date is written with DateTime.ToString and read with DateTime.Parse, both in the
		// device's current culture; an empty string means no login was ever saved.
		string saved = PlayerPrefs.GetString("lastlogin",string.Empty);
		if(saved == string.Empty){
			return DateTime.MinValue;
		} else {
			return DateTime.Parse(saved);
		}
	}
	public void SetLastLoginDate(DateTime date){
		PlayerPrefs.SetString("lastlogin",date.ToString());
	}
	
	
	
	
	
	// FREE SKINS
	public bool HasTriedFreeSkins(){
		// "htfk" stores the trial start as ticks; the trial counts as used once more than
		// TRIAL_TIME seconds have passed since then.
		string saved = PlayerPrefs.GetString("htfk","3155378975999999999");
		DateTime d = new DateTime(long.Parse(saved));

		if(DateTime.Now.Subtract(d).TotalSeconds > TRIAL_TIME){
			return true;
		}
		return false;
	}

	public bool IsTryingFreeSkins(){
		string saved = PlayerPrefs.GetString("htfk","3155378975999999999");
		DateTime d = new DateTime(long.Parse(saved));

		double diff = DateTime.Now.Subtract(d).TotalSeconds;
		// True only while the elapsed time is strictly between 0 and TRIAL_TIME, e.g. 1800 seconds
		// into a 7200-second trial.
		if(diff < TRIAL_TIME && diff > 0){
			return true;
		}
		return false;
	}

	public int GetRemainingFreeSkinsTime(){
		string saved = PlayerPrefs.GetString("htfk","3155378975999999999");
		DateTime d = new DateTime(long.Parse(saved));
		
		double diff = DateTime.Now.Subtract(d).TotalSeconds;
		// Seconds left in the trial, e.g. 7200 - 1800 = 5400; after expiry the result is negative.
		return TRIAL_TIME - (int)diff;
	}
	
	public void SetTriedFreeSkins(){
        // The start time is written only once, so calling this again never restarts the trial.
        if (PlayerPrefs.HasKey ("htfk"))
            return;

		PlayerPrefs.SetString("htfk",DateTime.Now.Ticks.ToString());
	}
	
	public bool IsFreeSkinsOverPopupShown(){
		return PlayerPrefs.GetInt("sfsops",0)==1;
	}
	public void SetFreeSkinsOverPopupShown(){
		PlayerPrefs.SetInt("sfsops",1);
	}
	
	
	//========================================================
	//========================================================
	// HELPER FUNCTIONS
	//========================================================
	public IEnumerator MusicFadeOut(float duration){
		// Both fades need an assigned music source. Setting cancelMusicFade and waiting two frames
		// lets any running fade see the flag and stop before this one clears it and begins.
		if(!IsSoundOn()){
			yield break;
		}
		cancelMusicFade = true;
		yield return 0;
		yield return 0;
		cancelMusicFade = false;
		float t = 0;
		while(t<duration){
			if(cancelMusicFade){
				cancelMusicFade = false;
				yield break;
			}
			// Volume falls linearly from 1 to 0 over the duration, then is set to exactly 0 in
			// case the last step overshot.
			music.volume = Mathf.Lerp(1,0,t/duration);
			t+=Time.deltaTime;
			yield return 0;
		}
		music.volume = 0;
		cancelMusicFade = false;
		
	}
	public IEnumerator MusicFadeIn(float duration){
		if(!IsSoundOn()){
			yield break;
		}
		cancelMusicFade = true;
		yield return 0;
		yield return 0;
		cancelMusicFade = false;
		float t = 0;
		while(t<duration){
			if(cancelMusicFade){
				cancelMusicFade = false;
				yield break;
			}
			music.volume = Mathf.Lerp(0,1,t/duration);
			t+=Time.deltaTime;
			yield return 0;
		}
		music.volume = 1;
		cancelMusicFade = false;
	}
	/// <summary>
	/// t rises by twice the frame time, so the fade takes about half a second, e.g. about 30 frames
	/// at 60 fps. It ends at exactly 1 (opaque) or 0 (clear).
	/// </summary>
	public IEnumerator Fade(bool b){
		float t = 0;
		Color c = fader.material.color;
		while(t<1){
			t+=Time.deltaTime*2;
			c.a = b?t:1-t;
			fader.material.color = c;
			
			yield return 0;
		}
		c.a = b?1:0;
		fader.material.color = c;
	}
	/// <summary>
	/// Fades a white overlay from opaque to clear, then gives the fader the skin's background color
	/// and hides it for later use.
	/// </summary>
	public IEnumerator StartFade(){
		fader.gameObject.SetActive(true);
		Color c = Color.white;
		float t = 0;
		while(t<1){
			t+=Time.deltaTime*2;
		
			c.a = 1-t;
			fader.material.color = c;
			
			yield return new WaitForEndOfFrame();
		}
		fader.material.color = SkinManager.Instance.currentSkin.backgroundColor;
		fader.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the spinner and enables the menu's input blocker. Every purchase, restore and share
	/// callback calls StopLoadingLock, so each started operation must end in one of them.
	/// </summary>
	public void StartLoadingLock(){
		Handheld.StartActivityIndicator();
		GUI_Menu.Instance.inputEater.SetActive(true);
	}
	public void StopLoadingLock(){
		Handheld.StopActivityIndicator();
		GUI_Menu.Instance.inputEater.SetActive(false);
	}
	
	IEnumerator CheckDailyBonus(){
		// The half-second wait gives the menu time to appear before a popup shows over it.
		yield return new WaitForSeconds(0.5f);
		
		DailyBonus db = DailyBonus.GetActualDailyBonus();
		if(db!=null){
			dailyStarBonus = db.RewardCash;
			StartCoroutine(GUI_Menu.Instance.ShowDailyBonus(db.ID));
		
			// Analytics
			Dictionary<string,string> par = new Dictionary<string, string>();
			par.Add("Consecutive",db.ID.ToString());
			PluginManager.analytics.TrackEvent(eEvent.ConsecutiveLogins,par);			
		} else {
			// When no bonus is due, the skin trial popup may show instead, so both popups never
			// appear on the same menu entry.
			CheckFreeSkins();
		}
		
		// Runs whether or not a bonus was shown, so the daily bonus state advances on every menu
		// entry.
		DailyBonus.ChangeActualDailyBonus();
	}
	
	private void OnShareSuccessful() {
		Debug.Log ("SHARE SUCCESS");
		PluginManager.analytics.TrackEvent(eEvent.ShareSuccess);
		StopLoadingLock();
	}
	private void OnShareFailed() {
		Debug.Log("SHARE FAILED");
		PluginManager.analytics.TrackEvent(eEvent.ShareFailed);
		StopLoadingLock();
	}
	//========================================================
	//========================================================
	// PLUGIN FUNCTIONS
	//========================================================
	
	public void OnVideoWatched(){
		Dictionary<string,string> par = new Dictionary<string, string>();
		par.Add("StarsOwned",GetStars().ToString());
		PluginManager.analytics.TrackEvent(eEvent.WatchRewardedVideo,par);
		StartCoroutine(GUI_Menu.Instance.ShowStarReward(5));
		GUI_Menu.Instance.RefreshVideoAvailability();
	}

    public void SetDailyBonusNotification(int daysDelay = 1){
		// Delay reaches 9:00 (32400 s) on the day daysDelay days ahead. For example, at 15:00
		// (54000 s past midnight) with 1 day: 86400 - 54000 + 32400 = 64800 s, i.e. 9:00 tomorrow.
		float delaySec = 86400*daysDelay - (float)(DateTime.Now - DateTime.Now.Date).TotalSeconds + 32400; //Next 9am+
		PluginManager.core.SendLocalNotification(delaySec,"Your daily reward is ready. Come collect it!",	CoreManager.eNotificationRepeatInterval.Day);
	}

    public void SetWeeklyTournamentNotification(TimeSpan ts){
        float delaySec = (float)ts.TotalSeconds;
        PluginManager.core.SendLocalNotification(delaySec,"Daily tournament is over. Check your result and reward!",	CoreManager.eNotificationRepeatInterval.Day);
    }
    
    private void OnPurchaseSuccess(eIAP iap){
		StopLoadingLock();
		
		switch(iap){
			case eIAP.star_1:
				// Each star pack maps to a fixed reward (80, 200, 400) shown through the menu's
				// star reward popup.
				StartCoroutine(GUI_Menu.Instance.ShowStarReward(80));
				
				Dictionary<string,string> par = new Dictionary<string, string>();
				par.Add("Pack","Pack 1");
				PluginManager.analytics.TrackEvent(eEvent.BuyPack,par);
				break;
			case eIAP.star_2:
				StartCoroutine(GUI_Menu.Instance.ShowStarReward(200));
				
				par = new Dictionary<string, string>();
				par.Add("Pack","Pack 2");
				PluginManager.analytics.TrackEvent(eEvent.BuyPack,par);
				break;
			case eIAP.star_3:
				StartCoroutine(GUI_Menu.Instance.ShowStarReward(400));
				
				par = new Dictionary<string, string>();
				par.Add("Pack","Pack 3");
				PluginManager.analytics.TrackEvent(eEvent.BuyPack,par);
				break;
			case eIAP.ultimate:
				// The 500 bonus stars are granted only on the first ultimate purchase, so
				// restoring or buying again does not add more.
				if(!HasUltimatePack()){
					AddStars(500);
				}
				SetUltimatePack(true);
				
				Debug.Log("BUY ULTIMATE PACK");
				PluginManager.analytics.TrackEvent(eEvent.BuyUltimateEdition);
				// Outside gameplay the scene reloads to rebuild everything for the pack; during
				// play only the shop button is hidden so the game is not interrupted.
				if(!gameMode.enabled){
					Application.LoadLevel(0);
				} else {
					if(GUI_Menu.Instance != null)GUI_Menu.Instance.btnShopPack4.gameObject.SetActive(false);
				}
				break;
		}
	}
	private void OnPurchaseFailed(eIAP iap, string error){
		StopLoadingLock();
	}
	private void OnPurchaseCancelled(eIAP iap){
		StopLoadingLock();
	}
	private void OnRestorePurchasesSuccess(){
		StopLoadingLock();
	}
	private void OnRestorePurchasesFailed(string error){
		StopLoadingLock();
	}
	
	private void OnSocialLoggedIn(eSocialAdapter socialType){
        // Resends any pending weekly score (a score of 0 with forceSend) and resubmits the stored
        // high score once the player is logged in.
        SendScoreToWeeklyLB(0, true);
        PluginManager.social.SubmitScore(eLeaderboard.HiScore, GetHighscore());
    }

	public void GiveWeeklyRankingReward(int rank){
		updateUserWeeklyReward(rank);
	}

	public int GetMyWeeklyHighScore(){
		for (int i = 0 ; i < userResults.Count ; i++){
			// Matches on the server id from the last successful send; returns 0 if the player is
			// not in the fetched list.
			if (userResults[i]._id == PlayerPrefs.GetInt("z_wk_user_id", 0)){
				return userResults[i].score;
			}
		}
		return 0;
	}

	public string GetPlayerInFrontOfMeInWeeklyTournament(){
		for (int i = 0 ; i < userResults.Count ; i++){
			// Returns the name of the entry just before the player's in userResults, or null if
			// the player is first or absent.
			if (userResults[i]._id == PlayerPrefs.GetInt("z_wk_user_id", 0)
				&& i > 0){
				return userResults[i-1].name;
			}
		}
		return null;
	}

	/// <summary>
	/// Stars per rank: 1 gives 50, 2 gives 35, 3 gives 20, up to 10 gives 10, up to 49 gives 4, up
	/// to 99 gives 1, and others 0. Any rank at or below 10 that is not 1 to 3, including 0,
	/// returns 10.
	/// </summary>
	public int GetWeeklyRankingReward(int rank){
		if(rank == 1){
			return 50;
		} else if(rank == 2){
            return 35;
        } else if(rank == 3){
			return 20;
		} else if(rank <= 10){
			return 10;
		} else if(rank < 50){
			return 4;
		} else if(rank < 100){
			return 1;
        } else if(rank < 250){
            return 0;
        } 
		return 0;
    }
	
    private void OnMissionCompleted(){
		// The flag is read later by the results branch of ChangeState; here only the in-game popup
		// is shown.
		missionCompleted = true;
		Debug.Log ("Mission " + missionSystem.CurrentLevel +" completed!");
		StartCoroutine(GUI_Ingame.Instance.ShowMissionCompleted());
    }
	
	private void ShowAd(bool videoFirst){
		// The closed flag ensures at most one ad is shown: the first available one in priority
		// order wins.
		bool closed = false;
		
		// SHOW VIDEO ADS FIRST
		if(videoFirst){
			if(!closed && AppLovin.IsPreloadedInterstitialVideo()){
				closed = true;
				Debug.Log("SHOWING APPLOVIN VIDEO INTERSTITIAL");
                PluginManager.ads.ShowVideoAd(eAdNetwork.AppLovin);
			}
			if(!closed && ChartboostAndroid.hasCachedInterstitial("Video")){
				closed = true;
				Debug.Log("SHOWING CHARTBOOST VIDEO INTERSTITIAL");
				PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost,"Video");
			}
			if(!closed && AppLovin.HasPreloadedInterstitial()){
				closed = true;
				Debug.Log("SHOWING APPLOVIN STATIC INTERSTITIAL");
                PluginManager.ads.ShowFullscreenAd(eAdNetwork.AppLovin);
			}
			if(!closed && ChartboostAndroid.hasCachedInterstitial("Static")){
                closed = true;
                Debug.Log("SHOWING CHARTBOOST STATIC INTERSTITIAL");
                PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost,"Static");
			}
		} else {
			if(!closed && AppLovin.HasPreloadedInterstitial()){
				closed = true;
				Debug.Log("SHOWING APPLOVIN STATIC INTERSTITIAL");
				PluginManager.ads.ShowFullscreenAd(eAdNetwork.AppLovin);
			}
			if(!closed && ChartboostAndroid.hasCachedInterstitial("Static")){
				closed = true;
				Debug.Log("SHOWING CHARTBOOST STATIC INTERSTITIAL");
				PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost,"Static");
			}
			if(!closed && AppLovin.IsPreloadedInterstitialVideo()){
				closed = true;
				Debug.Log("SHOWING APPLOVIN VIDEO INTERSTITIAL");
				PluginManager.ads.ShowVideoAd(eAdNetwork.AppLovin);
			}
			if(!closed && ChartboostAndroid.hasCachedInterstitial("Video")){
				closed = true;
				Debug.Log("SHOWING CHARTBOOST VIDEO INTERSTITIAL");
                PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost,"Video");
			}
		}
	}
}

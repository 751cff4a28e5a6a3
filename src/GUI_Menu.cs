using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUI_Menu : MonoBehaviour {
	public static GUI_Menu Instance;

	public Transform GUI_Main;

	public Transform btnSoundOn;
	public Transform btnSoundOff;
	public Transform btnPlay;
	public Transform btnLeaderboardIOS;
	public Transform btnLeaderboardGP;
	public Transform btnWeeklyRanking;
	public Transform btnShare;
	public Transform btnVideoAds;
	public Transform btnSkins;
	public Transform btnShop;
	public Transform btnBalls;
	public Transform btnMoreGames;
	public Transform btnUltimate;

	public TextMesh textTitle;
	public TextMesh textScore;
	public TextMesh textHiscore;
	public TextMesh textHiscore2;
	public Transform playRotate1;
	public Transform playRotate2;

	public GameObject goMenu;
	public GameObject goResults;
	public Transform goTitle;
	public Transform goSideButtons;

	public Transform star;
	public TextMesh starCount;

	public TextMesh missionTitle;
	public TextMesh missionDesc;
	public TextMesh missionProgress;
	public Transform hasMissionContainer;
	public Transform noMissionContainer;
	public Transform btnMissionSkip;
	public TextMesh missionSkipPrice;

	public Transform btnLike;

	public Transform GUI_Shop;

	public Transform shopBg;

	public Transform btnShopPack0;
	public Transform btnShopPack1;
	public Transform btnShopPack2;
	public Transform btnShopPack3;
	public Transform btnShopPack4;
	public Transform btnShopRestore;
	public Transform btnShopBack;

	public Transform goShopTitle;

	public TextMesh textRewardedVideo;
	public TextMesh[] iapPriceTexts; 
	public TextMesh ultimateScreenPriceText;

	public Transform goShopStartCount;
	public TextMesh textShopStarCount;

	public Transform GUI_Ultimate;

	public Transform ultimateBg;
	public Transform btnUltimateBuy;
	public Transform btnUltimateBack;

	public Transform goUltimateTitle;

	public Transform GUI_SkinTrialOver;
	
	public Transform skinTrialOverBg;
	public Transform btnSkinTrialOverBuy;
	public Transform btnSkinTrialOverBack;
	
	public Transform goSkinTrialOverTitle;

	public TextMesh trialOverPriceText;

	public Transform GUI_DailyBonus;
	
	public Transform dailyBonusBg;
	public Transform btnDailyBonusBack;
	
	public Transform goDailyBonusTitle;
	
	public MeshRenderer[] dailyBonusShadows;
	public TextMesh[] dailyBonusTexts;

	public Transform GUI_WeeklyRanking;
	
	public Transform weeklyBg;
	public GameObject weeklyHasInternet;
	public GameObject weeklyNoInternet;
	public GameObject weeklyNoSocial;
	public TextMesh textNoSocial;
	public Transform btnWeeklyBack;
	public Transform btnWeeklyRefresh;
	public Transform btnWeeklyHint;
	public Transform goWeeklyTitle;

	public WeeklyData weeklyDataFirst;
	public WeeklyData[] weeklyDatas;
	public WeeklyData lastWeekData;
	public TextMesh textLastWeekReward;
	public Transform textWeeklyHint;
	public TextMesh textWeeklyTime;
	public GameObject textWeeklyRefresh;

	public GameObject inputEater;

	public Color[] dailyBonusSelectedColorPerSkin;

	private List<Transform> ShowedGUIs = new List<Transform>();

	public Transform GUI_StarRewardPopup;
	public Transform btnStarRewardBack;
	public TextMesh starReward_starCount;

	public Transform GUI_BallUnlockedPopup;
	public Transform btnBallUnlockBack;
	public Transform btnBallUnlockSelect;
	public Transform ballUnlockVisualparent;
	public TextMesh textBallUnlockName;

	public Transform GUI_NoRewardVideoPopup;
	public Transform btnNoRewardVideoBack;

	public Transform GUI_WeeklyRankingRewardPopup;
	public Transform btnWeeklyRankingRewardPopupBack;
	public TextMesh weeklyRankingRewardPopup_rank;
	public TextMesh weeklyRankingRewardPopup_reward;

	public Transform GUI_BallSelection;
	public Transform ballSelectionBg;
	public Transform btnBallSelectionBack;
	public Transform ballSelectionScroller;
	public BallSelectionItem ballSelectionItem;

	public Transform GUI_SkinTrialPopup;
	public Transform btnSkinTrialSelect;
	public TextMesh textSkinTrialRemainingTime;

	public Transform GUI_QuitPopup;
	public Transform btnQuitBack;
	public Transform btnQuitSelect;

	public Transform GUI_PlayservicesPopup;
	public Transform btnGPBack;
	public Transform btnGPLeaderbord;
	public Transform btnGPAchievements;

	public float menuAnimSpeed = 1f;

	private bool isSoundOn;
	private Vector3 btnUltimateStartPos;

	private Quaternion skinIconRotationFrom;
	private Quaternion skinIconRotationNeed;
	private float skinIconRotationT = -1;

	private GameObject ballUnlockVisual;
	private int ballUnlockIdx;

	private List<BallSelectionItem> ballSelectionItems = new List<BallSelectionItem>();
	private float lastMouseY;
	private float scrollTo;
	private float scrollToNeed;
	private float lastScrollTime;
	private float scrollYStart;
	private bool isScrolling;

	private float weeklyHintT = -1;
	private bool isWeeklyHintVisible;

	private bool isRewardedVideoAvailable = true;

	void Awake() {
		Instance = this;

		float screenW2 = Gamelogic.Instance.GetScreenWidth() * 0.5f;
		float screenH2 = Gamelogic.Instance.GetScreenHeight() * 0.5f;
		
		textTitle.transform.localScale = new Vector3(screenW2 / 384f, screenW2 / 384f, screenW2 / 384f);
		if (Gamelogic.Instance.HasUltimatePack()) {
			Vector3 pos = textTitle.transform.localPosition;
			pos.x = 0f;
			textTitle.transform.localPosition = pos;

		}else{
			Vector3 pos = textTitle.transform.localPosition;
			pos.x = -125f * (384f / screenW2);
			textTitle.transform.localPosition = pos;
		}

		Vector3 pos2 = btnLike.transform.localPosition;
		pos2.x = -screenW2 + 70f;
		btnLike.transform.localPosition = pos2;

		pos2 = textHiscore2.transform.localPosition;
		pos2.x = screenW2 * 0.35f;
		textHiscore2.transform.localPosition = pos2;

		pos2 = textScore.transform.localPosition;
		pos2.x = -screenW2 * 0.35f;
		textScore.transform.localPosition = pos2;

		textHiscore.text = textHiscore2.text = Gamelogic.Instance.GetHighscore()+"";
	
		pos2 = btnUltimate.localPosition;
		if (Gamelogic.Instance.HasUltimatePack()) {
			pos2.x = 100000f;

		} else {
			pos2.x = screenW2;
		}
		btnUltimate.localPosition = pos2;
		
		btnUltimateStartPos = btnUltimate.transform.localPosition;
		
		pos2 = missionTitle.transform.localPosition;
		pos2.x = -screenW2 * 0.9f;
		missionTitle.transform.localPosition = pos2;
		
		pos2 = missionDesc.transform.localPosition;
		pos2.x = -screenW2 * 0.9f;
		missionDesc.transform.localPosition = pos2;

		pos2 = missionProgress.transform.localPosition;
		pos2.x = screenW2 * 0.55f;
		missionProgress.transform.localPosition = pos2;

		pos2 = btnMissionSkip.transform.localPosition;
		pos2.x = screenW2;
		btnMissionSkip.transform.localPosition = pos2;
	
		if (Gamelogic.Instance.HasUltimatePack()) {
			btnShopPack4.gameObject.SetActive(false);
		} 
		
		//shop screen
		
		pos2 = goShopStartCount.localPosition;
		pos2.x = screenW2 - 55f;
		goShopStartCount.localPosition = pos2;
		
		pos2 = btnShopBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnShopBack.localPosition = pos2;
		
		pos2 = btnShopRestore.localPosition;
		pos2.x = screenW2 - 60f;
		btnShopRestore.localPosition = pos2;
		
		pos2 = goShopTitle.localPosition;
		pos2.x = -screenW2;
		goShopTitle.localPosition = pos2;
		
		shopBg.localScale = new Vector3(screenW2 * 2f + 10f, screenH2 * 2f + 5f, 1f);
		GUI_Shop.gameObject.SetActive(false);
		
		//ultimate screen
		pos2 = btnUltimateBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnUltimateBack.localPosition = pos2;
		
		pos2 = goUltimateTitle.localPosition;
		pos2.x = -screenW2;
		goUltimateTitle.localPosition = pos2;
		
		ultimateBg.localScale = new Vector3(screenW2 * 2f + 10f, screenH2 * 2f + 5f, 1f);
		GUI_Ultimate.gameObject.SetActive(false);

		//skin trial over screen
		pos2 = btnSkinTrialOverBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnSkinTrialOverBack.localPosition = pos2;
		
		pos2 = goSkinTrialOverTitle.localPosition;
		pos2.x = -screenW2;
		goSkinTrialOverTitle.localPosition = pos2;
		
		skinTrialOverBg.localScale = new Vector3(screenW2 * 2f + 10f, screenH2 * 2f + 5f, 1f);
		GUI_SkinTrialOver.gameObject.SetActive(false);

		//daily bonus
		pos2 = btnDailyBonusBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnDailyBonusBack.localPosition = pos2;
		
		pos2 = goDailyBonusTitle.localPosition;
		pos2.x = -screenW2;
		goDailyBonusTitle.localPosition = pos2;
		
		dailyBonusBg.localScale = new Vector3(screenW2 * 2f + 10f, screenH2 * 2f + 5f, 1f);
		GUI_DailyBonus.gameObject.SetActive(false);

		//weekly ranking
		pos2 = btnWeeklyBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnWeeklyBack.localPosition = pos2;


		pos2 = btnWeeklyHint.localPosition;
		pos2.x = screenW2 - 60f;
		btnWeeklyHint.localPosition = pos2;
		
		pos2 = goWeeklyTitle.localPosition;
		pos2.x = -screenW2;
		goWeeklyTitle.localPosition = pos2;
		
		weeklyBg.localScale = new Vector3(screenW2 * 2f + 10f, screenH2 * 2f + 5f, 1f);
		GUI_WeeklyRanking.gameObject.SetActive(false);

		//ball selection
		pos2 = btnBallSelectionBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnBallSelectionBack.localPosition = pos2;
		
		ballSelectionBg.localScale = new Vector3(screenW2 * 2f + 10f, screenH2 * 2f + 5f, 1f);
		ballSelectionItem.gameObject.SetActive(false);
		GUI_BallSelection.gameObject.SetActive(false);

		GUI_SkinTrialPopup.gameObject.SetActive(false);
		GUI_StarRewardPopup.gameObject.SetActive(false);
		GUI_NoRewardVideoPopup.gameObject.SetActive(false);
		GUI_WeeklyRankingRewardPopup.gameObject.SetActive(false);
		textWeeklyRefresh.SetActive(false);

		//quit
		pos2 = btnQuitBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnQuitBack.localPosition = pos2;
		
		GUI_QuitPopup.gameObject.SetActive(false);

		//gp
		pos2 = btnGPBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnGPBack.localPosition = pos2;
		
		GUI_PlayservicesPopup.gameObject.SetActive(false);
		//ball unlock popup
		
		pos2 = btnBallUnlockBack.localPosition;
		pos2.x = -screenW2 + 80f;
		btnBallUnlockBack.localPosition = pos2;
		
		GUI_BallUnlockedPopup.gameObject.SetActive(false);

		skinIconRotationFrom = btnSkins.rotation;
		switch (SkinManager.Instance.skin) {
		case 0: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 135f); break;
		case 1: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 225f); break;
		case 2: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 315f); break;
		case 3: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 45f); break;
		}
		skinIconRotationT = 0f;

		textSkinTrialRemainingTime.gameObject.SetActive(false);
		
		btnLeaderboardIOS.gameObject.SetActive(false);
		btnLeaderboardGP.gameObject.SetActive(false);
		
#if UNITY_IPHONE
		btnLeaderboardIOS.gameObject.SetActive(true);
#endif
		
#if UNITY_ANDROID
		btnLeaderboardGP.gameObject.SetActive(true);
#endif
		btnShopRestore.gameObject.SetActive(false);
		
		AddShowedGUI(this.transform);
	}

	// Use this for initialization
	void Start () {
		isSoundOn = Gamelogic.Instance.IsSoundOn();
		btnSoundOn.gameObject.SetActive(isSoundOn);
		btnSoundOff.gameObject.SetActive(!isSoundOn);


		bool hasUltimate = Gamelogic.Instance.HasUltimatePack();
		btnUltimate.gameObject.SetActive(!hasUltimate);
	
	
		if (PluginManager.social != null) {
			PluginManager.social.LoadAchievements();
		}

	}

	void OnEnable () {
	
		if (PluginManager.iap != null) {
			RefreshIAPPriceTexts(PluginManager.iap.GetIAPProducts());
			
		}else{
			RefreshIAPPriceTexts(null);
		}
		
		StartCoroutine("WaitForIAPInit");
	}
	
	void OnDisable() {
		if (PluginManager.iap != null) {
			PluginManager.iap.OnProductsArrived -= RefreshIAPPriceTexts;
		}
		StopCoroutine("WaitForIAPInit");
	}
	
	IEnumerator WaitForIAPInit () {
	
		while (PluginManager.iap == null) {
			yield return 0;
		}
		PluginManager.iap.OnProductsArrived += RefreshIAPPriceTexts;
	}
	
	void Update () {
		playRotate1.Rotate(0f, 0f, Time.deltaTime * 100);
		playRotate2.Rotate(0f, 0f, Time.deltaTime * -80);

		if (skinIconRotationT >= 0f) {
			skinIconRotationT += Time.deltaTime * 4f;
			btnSkins.rotation = Quaternion.Lerp(skinIconRotationFrom, skinIconRotationNeed, skinIconRotationT);
			if (skinIconRotationT > 1f) {
				skinIconRotationT = -1f;
			}
		}

		if (!Gamelogic.Instance.fader.gameObject.activeSelf) {
			CheckButton();
			CheckAndroidBackButton();
		}
		
		UpdateWeeklyHint();
		UpdateBallSelectionScroll();
	}

	void CheckButton() {
		if (Input.GetMouseButtonUp(0) && Splash.isAnimFinished) {
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (hit.transform != null) {
				if (hit.transform == btnPlay) {
					// play
					if (Gamelogic.Instance.state != Gamelogic.eState.ingame) {
						SoundManager.Instance.Play(SoundManager.eSfx.Tap);
						Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.ChangeState(Gamelogic.eState.ingame));
					}
				}else if (hit.transform == btnMissionSkip) {
					// skip
				
					bool success = Gamelogic.Instance.MissionSystem.SkipMission();
					if (!success) {
						StartCoroutine(ShowShop());
					}else{
						SetMission();
						Gamelogic.Instance.CheckUnlockedBall();
						
						Dictionary<string, string> dict = new Dictionary<string, string>();
						dict.Add("Level", Gamelogic.Instance.MissionSystem.CurrentLevel+"");
						PluginManager.analytics.TrackEvent(eEvent.MissionCompleted, dict);
					}
				}else if (hit.transform == btnSoundOn) {
					isSoundOn = false;
					Gamelogic.Instance.SetSoundOn(isSoundOn);
					btnSoundOn.gameObject.SetActive(isSoundOn);
					btnSoundOff.gameObject.SetActive(!isSoundOn);
	
				}else if (hit.transform == btnSoundOff) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					isSoundOn = true;
					Gamelogic.Instance.SetSoundOn(isSoundOn);
					btnSoundOn.gameObject.SetActive(isSoundOn);
					btnSoundOff.gameObject.SetActive(!isSoundOn);
				}else if (hit.transform == btnShare) {
					// share
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(ShowShareDialog());
				}else if (hit.transform == btnLike) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Debug.Log("like");
					OpenFacebookPage();
					
				}else if (hit.transform == btnLeaderboardIOS) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					PluginManager.analytics.TrackEvent(eEvent.EnterLeaderboard);
					
				}else if (hit.transform == btnLeaderboardGP) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
				
					StartCoroutine(ShowPlayservicesPopup());
				}else if (hit.transform == btnWeeklyRanking) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					RefreshWeeklyRankingData();
					StartCoroutine(ShowWeeklyRanking());
				}else if (hit.transform == btnVideoAds) {
				}else if (hit.transform == btnUltimate) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(ShowUltimatePack());
				}else if (hit.transform == btnSkins) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					if (Gamelogic.Instance.HasUltimatePack()) {
						SwitchSkin();
					}else if (Gamelogic.Instance.HasTriedFreeSkins()) {
						if (!Gamelogic.Instance.IsFreeSkinsOverPopupShown()) {
							SkinManager.Instance.SetSkin(0);
							Gamelogic.Instance.SetFreeSkinsOverPopupShown();
						}				
						StartCoroutine(ShowUltimatePack());
					}else if (Gamelogic.Instance.IsTryingFreeSkins()) {
						SwitchSkin();
					}else{
						StartCoroutine(ShowSkinTrialStart());
					}
				}else if (hit.transform == btnShop) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(ShowShop());

				}else if (hit.transform == btnMoreGames) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					PluginManager.ads.ShowMoreGames(eAdNetwork.Chartboost);
				} else if (hit.transform == btnBalls) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(ShowBallSelection());
					
				} else if (hit.transform == btnShopPack0) {
					if (PluginManager.ads.IsVideoAdAvailable(eAdNetwork.AppLovin)) {
						Debug.Log ("APPLOVIN REWARDED AVAILABLE");
						PluginManager.ads.ShowVideoAd(eAdNetwork.AppLovin);
						
					} else if (PluginManager.ads.IsVideoAdAvailable(eAdNetwork.Chartboost)) {
						Debug.Log ("CHARTBOOST REWARDED AVAILABLE");
						PluginManager.ads.ShowVideoAd(eAdNetwork.Chartboost);
					}else if (UnityEngine.Advertisements.Advertisement.isReady ("rewardedVideoZone")) {
						Debug.Log("UNITY ADS READY");
						PluginManager.ads.ShowVideoAd(eAdNetwork.UnityAds);
					} else {
						StartCoroutine(ShowNoRewardVideoPopup());
						Debug.Log ("CHARTBOOST REWARDED NOT AVAILABLE");
					}
				}else if (hit.transform == btnShopPack1) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Gamelogic.Instance.StartLoadingLock();
					PluginManager.iap.PurchaseProduct(eIAP.star_1);
				}else if (hit.transform == btnShopPack2) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Gamelogic.Instance.StartLoadingLock();
					PluginManager.iap.PurchaseProduct(eIAP.star_2);
				}else if (hit.transform == btnShopPack3) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Gamelogic.Instance.StartLoadingLock();
					PluginManager.iap.PurchaseProduct(eIAP.star_3);
				}else if (hit.transform == btnShopPack4) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Gamelogic.Instance.StartLoadingLock();
					PluginManager.iap.PurchaseProduct(eIAP.ultimate);
					
				}else if (hit.transform == btnShopRestore) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Gamelogic.Instance.StartLoadingLock();
					PluginManager.iap.RestorePurchase();
				}else if (hit.transform == btnShopBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideShop());
				}else if (hit.transform == star) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					if (!GUI_Shop.gameObject.activeSelf) {
						StartCoroutine(ShowShop());
					}
				} else if (hit.transform == btnUltimateBuy || hit.transform == btnSkinTrialOverBuy) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Gamelogic.Instance.StartLoadingLock();
					PluginManager.iap.PurchaseProduct(eIAP.ultimate);
					
				}else if (hit.transform == btnUltimateBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideUltimatePack());
				}else if (hit.transform == btnDailyBonusBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideDailyBonus());
				}else if (hit.transform == btnWeeklyBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideWeeklyRanking());
				}else if (hit.transform == btnWeeklyHint) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					ToggleWeeklyHint();
				}else if (hit.transform == btnWeeklyRefresh) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Gamelogic.Instance.GetWeeklyLeaderboard();
					StartCoroutine(WeeklyWaitAndRefresh());
				}else if (hit.transform == btnStarRewardBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideStarReward());
				}else if (hit.transform == btnBallUnlockBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideBallUnlockedPopup());
				}else if (hit.transform == btnBallUnlockSelect) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					BallManager.instance.SetCurrentBallIndex(ballUnlockIdx);
					StartCoroutine(HideBallUnlockedPopup());
				}else if (hit.transform == btnNoRewardVideoBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideNoRewardVideoPopup());
				}else if (hit.transform == btnWeeklyRankingRewardPopupBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideWeeklyRankingRewardPopup());
				}else if (hit.transform == btnBallSelectionBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideBallSelection());
				}else if (hit.transform == btnSkinTrialSelect) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideSkinTrialPopup());
				}else if (hit.transform == btnSkinTrialOverBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideSkinTrialOver());
				}else if (hit.transform == btnQuitBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HideQuitPopup());
				}else if (hit.transform == btnGPBack) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					StartCoroutine(HidePlayServicesPopup());
				}else if (hit.transform == btnGPLeaderbord) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					PluginManager.social.ShowLeaderboards(eSocialAdapter.GooglePlayServices);
				}else if (hit.transform == btnGPAchievements) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					PluginManager.social.ShowAchievements(eSocialAdapter.GooglePlayServices);
				}else if (hit.transform == btnQuitSelect) {
					SoundManager.Instance.Play(SoundManager.eSfx.Tap);
					Application.Quit();
				}else{
					// ballselect
					if (Time.time - lastScrollTime > 0.5f) {
						for (int i = 0; i < ballSelectionItems.Count; i++) {
							if (hit.transform == ballSelectionItems[i].transform) {
								// SELECT

								if (!ballSelectionItems[i].CanSelect()) {
									break;
								}
								if (i == 0) {
									BallManager.instance.SetCurrentBallIndex(-2);
								}else if (i == 1) {
									BallManager.instance.SetCurrentBallIndex(-1);
								}else{
									BallManager.instance.SetCurrentBallIndex(i - 2);
								}
								for (int x = 0; x < ballSelectionItems.Count; x++) {
									ballSelectionItems[x].RefreshSelection();
								}
														
								break;
							}
						}
					}
				}
			}
		}
	}

	void OpenFacebookPage () {
#if UNITY_ANDROID		
		string url = "fb://page/100000000000000";
		WWW www = new WWW (url);
		StartCoroutine (WaitForRequest (www));
#endif

#if UNITY_IPHONE
		Application.OpenURL("http://www.facebook.com/100000000000000");
#endif
	}

	IEnumerator WaitForRequest (WWW www) {
		yield return www;
		if (www.error == null) {
			Debug.Log ("Sucess!: " + www.text);
		} else {

			Application.OpenURL("http://www.facebook.com/100000000000000");
		}
		
	}

	/*
	 * EVENTS
	 */
	void SwitchSkin() {
		SkinManager.Instance.SetSkin((SkinManager.Instance.skin + 1) % 4);
		skinIconRotationFrom = btnSkins.rotation;
		switch (SkinManager.Instance.skin) {
		case 0: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 135f); break;
		case 1: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 225f); break;
		case 2: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 315f); break;
		case 3: skinIconRotationNeed = Quaternion.Euler(0f, 0f, 45f); break;
		}
		skinIconRotationT = 0f;
	}
	
	public void SetScore (int sc, int hsc) {
		textScore.text = sc + "";
		textHiscore.text = hsc + "";
		textHiscore2.text = hsc + "";
	}

	public void SetToMenu (bool b) {
		goMenu.SetActive(b);
		goResults.SetActive(!b);
		
		RefreshStars();

		bool freeSkins = Gamelogic.Instance.IsTryingFreeSkins();
		textSkinTrialRemainingTime.gameObject.SetActive(freeSkins && !Gamelogic.Instance.HasUltimatePack());
		if (freeSkins && !Gamelogic.Instance.HasUltimatePack()) { 
			int time = Gamelogic.Instance.GetRemainingFreeSkinsTime();
			int hours = (int)(time / 3600.0f + 0.5f);
			textSkinTrialRemainingTime.text = hours+"H LEFT";
		}
		
	}
	
	public void SetMission() {
		int level = Gamelogic.Instance.MissionSystem.CurrentLevel;
		int maxLevel = MissionSystem.MAX_LEVEL;
		bool has = (level <= maxLevel);
		
		hasMissionContainer.gameObject.SetActive(has);
		noMissionContainer.gameObject.SetActive(!has);
		
		if (has) {
			string desc = Gamelogic.Instance.MissionSystem.GetCurrentMissionDescription();
			// progress
			int c = (int)Gamelogic.Instance.MissionSystem.GetCurrentMissionProgress();
			int t = Gamelogic.Instance.MissionSystem.GetCurrentMissionTarget();
			int s = Gamelogic.Instance.MissionSystem.GetCurrentMissionSkipPrice();
			
			missionTitle.text = "MISSION " + level + " / " + maxLevel;
			missionDesc.text = desc;
			missionProgress.text = c + " / " + t;
			missionSkipPrice.text = s + "";
		}
	}
	
	public void RefreshStars () {
		starCount.text = Gamelogic.Instance.GetStars() + "";
		if (textShopStarCount.gameObject.activeInHierarchy) {
			textShopStarCount.text = Gamelogic.Instance.GetStars().ToString();
		}
	}
	
	public void RefreshIAPPriceTexts (Dictionary<eIAP, IAPProduct> iaps) {
		
		List<string> priceList = new List<string>();
		
		if (iaps == null) {
			priceList.Add("GETTING PRICE...");
			priceList.Add("GETTING PRICE...");
			priceList.Add("GETTING PRICE...");
			priceList.Add("GETTING PRICE...");
		}else{		
			for (int n = 0; n < 4; n ++) {
				
				priceList.Add("GETTING PRICE...");
			}
			
			if (iaps.ContainsKey(eIAP.star_1)) {
				priceList[0] = iaps[eIAP.star_1].formattedPrice;
			}
			if (iaps.ContainsKey(eIAP.star_2)) {
				priceList[1] = iaps[eIAP.star_2].formattedPrice;
			}
			if (iaps.ContainsKey(eIAP.star_3)) {
				priceList[2] = iaps[eIAP.star_3].formattedPrice;
			}
			if (iaps.ContainsKey(eIAP.ultimate)) {
				priceList[3] = iaps[eIAP.ultimate].formattedPrice;
			}
		}
		
		int i = 0;
		foreach (string item in priceList) {
			
			iapPriceTexts[i].text = item;
			i ++;
		}
		
		ultimateScreenPriceText.text = priceList[3];
		trialOverPriceText.text = priceList[3];
	}
	
	public IEnumerator ShowShop () {
		PluginManager.analytics.TrackEvent(eEvent.EnterShop);
		RefreshVideoAvailability();
		
		GUI_Shop.gameObject.SetActive(true);
		AddShowedGUI(GUI_Shop);
		
		textShopStarCount.text = Gamelogic.Instance.GetStars() + "";
		
		Vector3 p = GUI_Shop.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_Shop.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_Shop.transform.localPosition = p;
	}
	
	public IEnumerator HideShop () {
		Vector3 p = GUI_Shop.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_Shop.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_Shop.transform.localPosition = p;
		
		GUI_Shop.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_Shop);
	}

	public IEnumerator ShowUltimatePack () {
		PluginManager.analytics.TrackEvent(eEvent.SelectUltimateEdition);
		GUI_Ultimate.gameObject.SetActive(true);
		AddShowedGUI(GUI_Ultimate);
		
		Vector3 p = GUI_Ultimate.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_Ultimate.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_Ultimate.transform.localPosition = p;
	}

	public IEnumerator HideUltimatePack () {
		Vector3 p = GUI_Ultimate.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_Ultimate.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_Ultimate.transform.localPosition = p;

		GUI_Ultimate.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_Ultimate);
	}

	public IEnumerator ShowSkinTrialOver () {
		GUI_SkinTrialOver.gameObject.SetActive(true);
		AddShowedGUI(GUI_SkinTrialOver);
		
		Vector3 p = GUI_SkinTrialOver.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_SkinTrialOver.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_SkinTrialOver.transform.localPosition = p;
	}
	
	public IEnumerator HideSkinTrialOver () {
		Vector3 p = GUI_SkinTrialOver.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_SkinTrialOver.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_SkinTrialOver.transform.localPosition = p;
		
		GUI_SkinTrialOver.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_SkinTrialOver);
	}
//################################################################################3
	public IEnumerator ShowDailyBonus (int day) {
		GUI_DailyBonus.gameObject.SetActive(true);
		AddShowedGUI(GUI_DailyBonus);
		Color c = dailyBonusSelectedColorPerSkin[SkinManager.Instance.skin];
		c.a *= 0.8f;
		
		dailyBonusTexts[day - 1].color = dailyBonusSelectedColorPerSkin[SkinManager.Instance.skin];
		dailyBonusShadows[day - 1].material.color = c;
		
		for (int i = 1; i <= DailyBonus.GetMaxDay(); i++) {
			DailyBonus db = DailyBonus.GetDailyBonusByDay(i);
			if (db != null) {
				dailyBonusTexts[i - 1].text = "+" + db.RewardCash + " stars";
			} 
		}
		
		Vector3 p = GUI_DailyBonus.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_DailyBonus.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_DailyBonus.transform.localPosition = p;
	}
	
	public IEnumerator HideDailyBonus () {
		Vector3 p = GUI_DailyBonus.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_DailyBonus.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_DailyBonus.transform.localPosition = p;
		
		GUI_DailyBonus.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_DailyBonus);
		
		int stars = Gamelogic.Instance.dailyStarBonus;
		Gamelogic.Instance.dailyStarBonus = 0;
		// A second hide started while this one ran finds the bonus taken and ends here.
		if (stars == 0) yield break;
		yield return StartCoroutine(ShowStarReward(stars));
		Gamelogic.Instance.CheckFreeSkins();
		
	
	}
//################################################################################3
	public IEnumerator ShowStarReward (int stars) {
		GUI_StarRewardPopup.gameObject.SetActive(true);
		AddShowedGUI(GUI_StarRewardPopup);
		starReward_starCount.text = "+" + stars;
		
		Vector3 p = GUI_StarRewardPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * 0.75f * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, Util.Berp(0, 1, t));
			GUI_StarRewardPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_StarRewardPopup.transform.localPosition = p;
		
		while (GUI_StarRewardPopup.gameObject.activeSelf) {
			yield return 0;
		}

		Gamelogic.Instance.AddStars(stars);
	}
	
	public IEnumerator HideStarReward () {
		Vector3 p = GUI_StarRewardPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_StarRewardPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_StarRewardPopup.transform.localPosition = p;
		
		GUI_StarRewardPopup.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_StarRewardPopup);
	}
//################################################################################3
	public IEnumerator ShowSkinTrialStart () {
		GUI_SkinTrialPopup.gameObject.SetActive(true);
		AddShowedGUI(GUI_SkinTrialPopup);
		
		Vector3 p = GUI_SkinTrialPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * 0.75f * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, Util.Berp(0, 1, t));
			GUI_SkinTrialPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_SkinTrialPopup.transform.localPosition = p;
		
	
		
		while(GUI_StarRewardPopup.gameObject.activeSelf) {
			yield return 0;
		} 
	}
	
	public IEnumerator HideSkinTrialPopup () {
		Vector3 p = GUI_SkinTrialPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_SkinTrialPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_SkinTrialPopup.transform.localPosition = p;
		
		GUI_SkinTrialPopup.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_SkinTrialPopup);
		
		Gamelogic.Instance.SetTriedFreeSkins();
		SwitchSkin();
	}
//################################################################################3
	public IEnumerator ShowBallUnlockedPopup (int ballIdx) {
		ballUnlockIdx = ballIdx;
		
		GUI_BallUnlockedPopup.gameObject.SetActive(true);
		AddShowedGUI(GUI_BallUnlockedPopup);

		Ball b = BallManager.instance.GetBall(ballIdx);
		textBallUnlockName.text = b.name;
		ballUnlockVisual = GameObject.Instantiate(b.visual);
		ballUnlockVisual.transform.parent = ballUnlockVisualparent;
		ballUnlockVisual.transform.localPosition = Vector3.zero;
		ballUnlockVisual.transform.localScale = new Vector3(2, 2, 2);
		
		Vector3 p = GUI_BallUnlockedPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * 0.75f * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, Util.Berp(0, 1, t));
			GUI_BallUnlockedPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_BallUnlockedPopup.transform.localPosition = p;
		
	
		
		while(GUI_BallUnlockedPopup.gameObject.activeSelf) {
			yield return 0;
		} 

		Gamelogic.Instance.CheckFreeSkins();
	}
	
	public IEnumerator HideBallUnlockedPopup () {
		Vector3 p = GUI_BallUnlockedPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_BallUnlockedPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_BallUnlockedPopup.transform.localPosition = p;
		
		if (ballUnlockVisual != null) {
			Destroy(ballUnlockVisual);
			ballUnlockVisual = null;
		}
		
		GUI_BallUnlockedPopup.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_BallUnlockedPopup);
	}

	//################################################################################3
	public IEnumerator ShowNoRewardVideoPopup () {
		GUI_NoRewardVideoPopup.gameObject.SetActive(true);
		AddShowedGUI(GUI_NoRewardVideoPopup);

		Vector3 p = GUI_NoRewardVideoPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * 0.75f * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, Util.Berp(0, 1, t));
			GUI_NoRewardVideoPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_NoRewardVideoPopup.transform.localPosition = p;
		
	
		
		while(GUI_NoRewardVideoPopup.gameObject.activeSelf) {
			yield return 0;
		} 

	}
	
	public IEnumerator HideNoRewardVideoPopup () {
		Vector3 p = GUI_NoRewardVideoPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_NoRewardVideoPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_NoRewardVideoPopup.transform.localPosition = p;
		
		GUI_NoRewardVideoPopup.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_NoRewardVideoPopup);
	}
	//################################################################################3
	public IEnumerator ShowWeeklyRankingRewardPopup (int rank) {
		GUI_WeeklyRankingRewardPopup.gameObject.SetActive(true);
		AddShowedGUI(GUI_WeeklyRankingRewardPopup);
		weeklyRankingRewardPopup_rank.text = "#" + rank;
		weeklyRankingRewardPopup_reward.text = Gamelogic.Instance.GetWeeklyRankingReward(rank) + "";
		Vector3 p = GUI_WeeklyRankingRewardPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 60f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * 0.75f * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, Util.Berp(0, 1, t));
			GUI_WeeklyRankingRewardPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_WeeklyRankingRewardPopup.transform.localPosition = p;
		
	
		
		while(GUI_WeeklyRankingRewardPopup.gameObject.activeSelf) {
			yield return 0;
		} 
	}
	
	public IEnumerator HideWeeklyRankingRewardPopup () {
		Vector3 p = GUI_WeeklyRankingRewardPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 60f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_WeeklyRankingRewardPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_WeeklyRankingRewardPopup.transform.localPosition = p;
		
		GUI_WeeklyRankingRewardPopup.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_WeeklyRankingRewardPopup);
	}
	//################################################################################3
	public IEnumerator ShowBallSelection () {
		GUI_BallSelection.gameObject.SetActive(true);
		AddShowedGUI(GUI_BallSelection);
		for (int i = -2; i < BallManager.instance.balls.Count; i++) {
			BallSelectionItem c = Instantiate(ballSelectionItem);
			c.transform.parent = ballSelectionScroller;
			c.gameObject.SetActive(true);
			c.transform.localPosition = new Vector3(50, i * -120f, 0);
			c.CreateBall(i);
			ballSelectionItems.Add(c);
		}
		scrollTo = scrollToNeed = 50f;
		ballSelectionScroller.transform.localPosition = Vector3.up * scrollTo;

		Vector3 p = GUI_BallSelection.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_BallSelection.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_BallSelection.transform.localPosition = p;
	}
	
	public IEnumerator HideBallSelection () {
		for (int i = 0; i < ballSelectionItems.Count; i++) {
			
			if(ballSelectionItems[i].transform.position.y >300) {
				ballSelectionItems[i].gameObject.SetActive(false);
			}
		}
		
		Vector3 p = GUI_BallSelection.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_BallSelection.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_BallSelection.transform.localPosition = p;
		
		for (int i = 0; i < ballSelectionItems.Count; i++) {
			Destroy(ballSelectionItems[i].gameObject);
		}
		
		ballSelectionItems.Clear();
		
		GUI_BallSelection.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_BallSelection);
	}
	
	private void UpdateBallSelectionScroll () {
		if (!GUI_BallSelection.gameObject.activeSelf) {
			return ;
		}
		
		float thisMouseY = Input.mousePosition.y;
		if (Input.GetMouseButtonDown(0)) {
			lastMouseY = thisMouseY;
			scrollYStart = thisMouseY;
			isScrolling = false;
		} else if (Input.GetMouseButton(0)) {
			if (!isScrolling && Mathf.Abs(thisMouseY - scrollYStart) > 20) {
				isScrolling = true;
			}
			
			if (isScrolling) {
				scrollToNeed += (thisMouseY - lastMouseY) * 3f * (768f / Screen.height);
				lastScrollTime = Time.time; 
			}
		} else if (Input.GetMouseButtonUp(0)) {
			scrollToNeed = Mathf.Clamp(scrollToNeed, 50f, 3200f);
		}
		
		lastMouseY = thisMouseY;
		
		scrollTo += (scrollToNeed - scrollTo) * Time.deltaTime * 4f;
		ballSelectionScroller.transform.localPosition = Vector3.up * scrollTo;
	}

	public void RefreshWeeklyRankingData () {
		if (PlayerPrefs.GetInt("WklyHint", 0) == 0) {
			ToggleWeeklyHint();
			PlayerPrefs.SetInt("WklyHint", 1);
		}
		
		if (Gamelogic.Instance.userResults.Count > 0) {
			List<UserData> users = Gamelogic.Instance.GetMyWeeklyLeaderboard();
			int maxSize = users.Count < weeklyDatas.Length ? users.Count : weeklyDatas.Length;
			
			int myPosIdx = -1;
			for (int i = 0; i < maxSize; i ++) {
				
				weeklyDatas[i].gameObject.SetActive(true);
				weeklyDatas[i].Set(users[i].rank, users[i].name, users[i].score, Gamelogic.Instance.GetWeeklyRankingReward(users[i].rank));
				if (users[i]._id == PlayerPrefs.GetInt("z_wk_user_id", 0)) {
					myPosIdx = i;
				}
			}
			if (maxSize < weeklyDatas.Length) {
				for (int i = maxSize; i < weeklyDatas.Length; i ++) {
					weeklyDatas[i].gameObject.SetActive(false);
				}
			}
			
			if (myPosIdx >= 0 && users[myPosIdx].lastRank > 0) {
				lastWeekData.Set(users[myPosIdx].lastRank, users[myPosIdx].name, users[myPosIdx].lastScore,Gamelogic.Instance.GetWeeklyRankingReward(users[myPosIdx].lastRank));
				textLastWeekReward.text = Gamelogic.Instance.GetWeeklyRankingReward(users[myPosIdx].lastRank) + "";
			}
			
			if (Gamelogic.Instance.BestPlayer.score > 0) {
				weeklyDataFirst.Set(1, Gamelogic.Instance.BestPlayer.name, Gamelogic.Instance.BestPlayer.score, Gamelogic.Instance.GetWeeklyRankingReward(Gamelogic.Instance.BestPlayer.rank));
				
			}
			
		}
		
		
		
		// time
		
		
		TimeSpan timeLeft = Gamelogic.Instance.remainingTimeToWeeklyLbd();
		if (timeLeft == TimeSpan.MinValue) {
			textWeeklyTime.text = "0h  0m";
		} else {
			
			textWeeklyTime.text = Mathf.Max((int)timeLeft.TotalHours, 0) + "h  " + Mathf.Clamp(timeLeft.Minutes, 0, 59) + "m";
		}
	
		textNoSocial.text = "Log in to Play Services to participate!";
#if UNITY_ANDROID
	
		bool internet = !(Application.internetReachability == NetworkReachability.NotReachable);
		weeklyHasInternet.gameObject.SetActive(internet && PluginManager.social.IsLoggedIn());
		weeklyNoSocial.gameObject.SetActive(internet && !PluginManager.social.IsLoggedIn());
		weeklyNoInternet.gameObject.SetActive(!internet);
#endif

#if UNITY_IPHONE
		weeklyHasInternet.gameObject.SetActive(true);
		weeklyNoSocial.gameObject.SetActive(false);
		weeklyNoInternet.gameObject.SetActive(false);
#endif
	}
	
	public IEnumerator ShowWeeklyRanking () {
		GUI_WeeklyRanking.gameObject.SetActive(true);
		AddShowedGUI(GUI_WeeklyRanking);
		

		
		RefreshWeeklyRankingData();
		
		Vector3 p = GUI_WeeklyRanking.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_WeeklyRanking.transform.localPosition = p;
			yield return 0;
		}
		p.y = Util.Hermite(yFrom, yTo, 1f);
		GUI_WeeklyRanking.transform.localPosition = p;

		if (Gamelogic.Instance.weeklyRanking > 0) {
			StartCoroutine(ShowWeeklyRankingRewardPopup(Gamelogic.Instance.weeklyRanking));
			int reward = Gamelogic.Instance.GetWeeklyRankingReward(Gamelogic.Instance.weeklyRanking);
			Gamelogic.Instance.AddStars(reward);
			Gamelogic.Instance.weeklyRanking = 0;
		}
	}
	
	public IEnumerator HideWeeklyRanking () {
		Vector3 p = GUI_WeeklyRanking.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_WeeklyRanking.transform.localPosition = p;
			yield return 0;
		}
		p.y = Util.Hermite(yFrom, yTo, 1f);
		GUI_WeeklyRanking.transform.localPosition = p;
		
		GUI_WeeklyRanking.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_WeeklyRanking);
	}
	
	
	public void ToggleWeeklyHint () {
		isWeeklyHintVisible = !isWeeklyHintVisible;
		weeklyHintT = 0.01f;
	}
	
	private void UpdateWeeklyHint () {
		if (weeklyHintT >= 0) {
			weeklyHintT += Time.deltaTime * 4f;
			Vector3 p = textWeeklyHint.localPosition;
			if (isWeeklyHintVisible) {
				p.x = Mathf.Lerp(1400, -55, weeklyHintT);
			} else {
				p.x = Mathf.Lerp(1400, -55, 1f - weeklyHintT);
			}
			textWeeklyHint.localPosition = p;
			if (weeklyHintT > 1) {
				weeklyHintT = -1;
			}
		}
	}


	public IEnumerator ShowShareDialog () {
		AndroidSharePlugin.ShareTextToFacebook ("Into The Circle", "I've reached a score of " + Gamelogic.Instance.GetHighscore() + " in #intothecircle. Can you beat it?");
		yield break;
	}

	public IEnumerator WeeklyWaitAndRefresh () {
		btnWeeklyRefresh.gameObject.SetActive(false);
		textWeeklyRefresh.SetActive(true);
		yield return new WaitForSeconds(3f);
		btnWeeklyRefresh.gameObject.SetActive(true);
		textWeeklyRefresh.SetActive(false);
	}

	public IEnumerator ShowQuitPopup () {
		
		GUI_QuitPopup.gameObject.SetActive(true);
		AddShowedGUI(GUI_QuitPopup);
		
		Vector3 p = GUI_QuitPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * 0.75f * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, Util.Berp(0, 1, t));
			GUI_QuitPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_QuitPopup.transform.localPosition = p;
		
	
		
		while(GUI_QuitPopup.gameObject.activeSelf) {
			yield return 0;
		} 

	}
	
	public IEnumerator HideQuitPopup () {
		Vector3 p = GUI_QuitPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_QuitPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_QuitPopup.transform.localPosition = p;
		
		GUI_QuitPopup.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_QuitPopup);
	}

	public IEnumerator ShowPlayservicesPopup () {
		
		GUI_PlayservicesPopup.gameObject.SetActive(true);
		AddShowedGUI(GUI_PlayservicesPopup);
		
		Vector3 p = GUI_PlayservicesPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = -screenH - 50f;
		float yTo = 0f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * 0.75f * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, Util.Berp(0, 1, t));
			GUI_PlayservicesPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_PlayservicesPopup.transform.localPosition = p;

		while(GUI_PlayservicesPopup.gameObject.activeSelf) {
			yield return 0;
		} 
		
	}
	
	public IEnumerator HidePlayServicesPopup () {
		Vector3 p = GUI_PlayservicesPopup.transform.localPosition;
		
		float screenH = Gamelogic.Instance.GetScreenHeight();
		
		float yFrom = 0f;
		float yTo = -screenH - 50f;
		
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime * menuAnimSpeed;
			
			p.y = Util.Hermite(yFrom, yTo, t);
			GUI_PlayservicesPopup.transform.localPosition = p;
			yield return 0;
		}
		p.y = yTo;
		GUI_PlayservicesPopup.transform.localPosition = p;
		
		GUI_PlayservicesPopup.gameObject.SetActive(false);
		RemoveShowedGUI(GUI_PlayservicesPopup);
	}
	
	public void RefreshVideoAvailability () {
		
		textRewardedVideo.text = "CHECK LATER...";
		isRewardedVideoAvailable = false;
		if (PluginManager.ads.IsVideoAdAvailable(eAdNetwork.Chartboost)) {
			Debug.Log ("CHARTBOOST REWARDED FREE");
			textRewardedVideo.text = "FREE";
			isRewardedVideoAvailable = true;
		}else if (UnityEngine.Advertisements.Advertisement.isReady ("rewardedVideoZone")) {
			textRewardedVideo.text = "FREE";
			isRewardedVideoAvailable = true;
		}
		
	}
	 

	
	public void AddShowedGUI (Transform t) {
		if (!ShowedGUIs.Contains(t)) {
			ShowedGUIs.Add(t);
		}
	}
	
	public void RemoveShowedGUI (Transform t) {
		if (ShowedGUIs.Contains(t)) {
			ShowedGUIs.Remove(t);
		}
	}
	
	public void CheckAndroidBackButton () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GoBack();
		}
	}
	
	public void GoBack () {
		int Cnt = ShowedGUIs.Count;
		if (Cnt > 0) {
			if (ShowedGUIs[Cnt - 1] == GUI_Shop) {
				StartCoroutine(HideShop());
			} else if (ShowedGUIs[Cnt - 1] == GUI_DailyBonus) {
				StartCoroutine(HideDailyBonus());
			} else if (ShowedGUIs[Cnt - 1] == GUI_Ultimate) {
				StartCoroutine(HideUltimatePack());
			} else if (ShowedGUIs[Cnt - 1] == GUI_WeeklyRanking) {
				StartCoroutine(HideWeeklyRanking());
			} else if (ShowedGUIs[Cnt - 1] == GUI_StarRewardPopup) {
				StartCoroutine(HideStarReward());
			} else if (ShowedGUIs[Cnt - 1] == GUI_WeeklyRankingRewardPopup) {
				StartCoroutine(HideWeeklyRankingRewardPopup());
			} else if (ShowedGUIs[Cnt - 1] == GUI_BallSelection) {
				StartCoroutine(HideBallSelection());
			} else if (ShowedGUIs[Cnt - 1] == GUI_NoRewardVideoPopup) {
				StartCoroutine(HideNoRewardVideoPopup());
			} else if (ShowedGUIs[Cnt - 1] == GUI_BallUnlockedPopup) {
				StartCoroutine(HideBallUnlockedPopup());
			} else if (ShowedGUIs[Cnt - 1] == GUI_SkinTrialPopup) {
				StartCoroutine(HideSkinTrialPopup());
			} else if (ShowedGUIs[Cnt - 1] == GUI_SkinTrialOver) {
				StartCoroutine(HideSkinTrialOver());
			}	else if (ShowedGUIs[Cnt - 1] == GUI_QuitPopup) {
				StartCoroutine(HideQuitPopup());
			}else if (ShowedGUIs[Cnt - 1] == GUI_PlayservicesPopup) {
				StartCoroutine(HidePlayServicesPopup());
			}else if (ShowedGUIs[Cnt - 1] == this.transform) {
				StartCoroutine(ShowQuitPopup());
			}
		}
	}
}

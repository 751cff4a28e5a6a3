/*
 * Runs one round of a vertical zone-hopping throw game on Unity's per-frame loop. Init resets the
 * run and lays out a random chain of zones that keep clear of a star point. While the player
 * rests, Update swings and fills a power bar from mouse input, and a release launches the player
 * toward the next zone. Once the player stops, Update measures distances to decide whether a zone
 * was hit, skipped to or missed. OnZoneEntered scores the landing, reports missions and
 * achievements and appends new zones; a miss starts the GameOver coroutine, which offers a paid
 * continue through ShowContinue before switching to the results state. The isInited flag gates
 * Update, activeZoneIdx marks the zone in play, and camY and camYNeed drive the camera, which
 * LateUpdate eases each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMode : MonoBehaviour {
    [HideInInspector]
    public List<Zone> zones = new List<Zone>();

    /// <summary>
    /// The sign flips each time the fill reaches 0 or 1, so the fill ping-pongs between them. At
    /// 0.5 per second, going from empty to full takes 2 seconds. The sign carries over from one
    /// press to the next.
    /// </summary>
    float powerBarFillSpeed = 0.5f;
    /// <summary>
    /// Random point that Init places between 7000 and 20000 units up. AddZone keeps zones away from
    /// it, and Update tints the background as the camera nears it.
    /// </summary>
    Vector3 zoneStarPos = Vector3.zero;
    /// <summary>
    /// Stars needed to continue. Init resets it to 1 and each bought continue doubles it, so
    /// successive continues cost 1, 2, 4 and so on.
    /// </summary>
    public int continuePrice = 1;

    #region My Variables
    bool isInited = false;

    int score = 0;
    /// <summary>
    /// Number of zones spawned this run, not the number of landings. AddZone uses it as the
    /// difficulty level and Update uses it for the swing speed.
    /// </summary>
    int nZone = 0;
    /// <summary>
    /// Number of perfect landings this run. It is added to the score of each perfect, so the n-th
    /// perfect earns n extra points.
    /// </summary>
    int nperfect = 0;

    Vector3 dragFrom;

	float rareUpdateTime = 0;
    
    /// <summary>
    /// Index in zones of the zone the player rests on. It is incremented at the moment of a throw,
    /// so during flight it points to the target, and OnZoneEntered advances it further on skips.
    /// </summary>
    int activeZoneIdx = 0;

	/// <summary>
	/// camYNeed is the target height; camY is the eased height that LateUpdate actually applies to
	/// the camera.
	/// </summary>
	float camY, camYNeed;

    /// <summary>
    /// Set by a throw. While it is true, Update waits for the player to stop and then resolves the
    /// landing exactly once.
    /// </summary>
    bool canCheckPlayerArrive = false;
	
    /// <summary>
    /// The mid angle aims at the next zone, and powerBarAngle is a sine swing around it bounded by
    /// powerBarAngleMax. powerBarSinT is the swing phase; it is only ever increased, so the swing
    /// carries on between throws.
    /// </summary>
    float powerBarMidAngle = 0;
    float powerBarAngle = 0;
    float powerBarAngleMax = 0;
    float powerBarAngleSpeed = 0;
	float powerBarSinT = 0;
	float powerBarFillRate = 0;
	float powerBarFillSinT = 0;
    float powerBarAlpha = 0;
    
    /// <summary>
    /// Player position after the last credited landing, or at Init. A tutorial miss and a bought
    /// continue both put the player back here.
    /// </summary>
    Vector3 tutLastSafePos;

    bool isTutorialAnimShowing = false;
    #endregion

    #region Achievements
    /// <summary>
    /// consecutivePerfects wraps to 0 after every third perfect in a row so that a star can be
    /// awarded. achConsecutivePerfects keeps counting the whole streak for achievements and
    /// missions. Both reset on a non-perfect landing.
    /// </summary>
    int consecutivePerfects = 0, achConsecutivePerfects = 0;
    #endregion
    
    /// <summary>
    /// Seconds left on the continue offer, counted down from 5 in ShowContinue.
    /// </summary>
    float continueRemainingTime = 0;
    bool isContinueSelected = false;

    [HideInInspector]
    public bool isAlreadyContinued = false;

    /// <summary>
    /// Time.time at which the last continue was bought.
    /// </summary>
    public float continueTime = 0;

    private float screenWidthHalf;
    private float screenHeightHalf;

    private Player player;

    /// <summary>
    /// Copied from the weekly score at Init and set to 0 once the overtake indicator has been
    /// triggered, so that indicator fires at most once per run.
    /// </summary>
    private int weeklyHiscore = 0;

    #region Unity Functions
    /// <summary>
    /// Parks the highscore and overtake indicators 10000 units below their parents, out of view,
    /// until ShowHiscoreIndicator or ShowOvertakeIndicator slides them in. Init parks them again
    /// for each run.
    /// </summary>
    void Awake() {
        SkinManager.Instance.currentSkin.highscoreText.localPosition = Vector3.down * 10000;
        SkinManager.Instance.currentSkin.highscoreLine.localPosition = Vector3.down * 10000;
        SkinManager.Instance.currentSkin.overtakeText.transform.localPosition = Vector3.down * 10000;
        SkinManager.Instance.currentSkin.overtakeLine.localPosition = Vector3.down * 10000;
        
        camY = camYNeed = Camera.main.transform.position.y;
        SkinManager.Instance.currentSkin.goContinue.gameObject.SetActive(false);

        // Half screen sizes are cached here. They serve as the horizontal bounds for zones and the
        // continue button, and they place the background particles.
        screenWidthHalf = Gamelogic.Instance.GetScreenWidth() * 0.5f;
        screenHeightHalf = Gamelogic.Instance.GetScreenHeight() * 0.5f;
    }

	void Update() {
		if(!isInited)
			return;

        // Vertical distance from the camera to the star point. Within 2000 units the background
        // blends toward the star color and the background particles stop; for example, at 500
        // units the blend factor is 1 - 500/2000 = 0.75.
        float zoneToPlayerDistance = Mathf.Abs(Camera.main.transform.position.y - zoneStarPos.y);

        if(zoneToPlayerDistance < 2000) {
            Camera.main.backgroundColor = Color.Lerp(SkinManager.Instance.currentSkin.backgroundColor, SkinManager.Instance.currentSkin.starColor, 1 - (zoneToPlayerDistance / 2000));

            if(SkinManager.Instance.currentSkin.ps_background.isPlaying) {
                SkinManager.Instance.currentSkin.ps_background.Stop(true);
            }
        }
        else {
            Camera.main.backgroundColor = SkinManager.Instance.currentSkin.backgroundColor;

            if(!SkinManager.Instance.currentSkin.ps_background.isPlaying) {
                SkinManager.Instance.currentSkin.ps_background.Play(true);
            }
        }

        Gamelogic.Instance.MissionSystem.IncreasePlayTime(Time.deltaTime);

		// Input is read only while the player is at rest and the splash animation has finished.
		// Alpha rises by 2 per second, so the bar fades in to 0.75 in about 0.375 s.
		if(SkinManager.Instance.currentSkin.player.IsStopped() && Splash.isAnimFinished) {
            if(powerBarAlpha < 0.75f) {
                powerBarAlpha += Time.deltaTime * 2;
                SkinManager.Instance.currentSkin.player.PowerBarFade(powerBarAlpha);
            }

			if(zones.Count > activeZoneIdx + 1) {
				// A fresh press starts the fill from empty.
				if(Input.GetMouseButtonDown(0)) {
					powerBarFillSinT = 0;
				}
				else if(Input.GetMouseButton(0)) {
					// Update power bar
					
					powerBarFillSinT += Time.deltaTime * powerBarFillSpeed;

					// Bounce at the ends. A press that begins with a negative speed clamps to 0 on
					// its first frame and turns upward again.
					if(powerBarFillSinT > 1) {
						powerBarFillSinT = 1;
						powerBarFillSpeed *= -1;
					}
					if(powerBarFillSinT < 0) {
						powerBarFillSinT = 0;
						powerBarFillSpeed *= -1;
					}
					
					powerBarFillRate = powerBarFillSinT;
					player.PowerBarFill(powerBarFillRate);
				}
				else if(Input.GetMouseButtonUp(0)) {
					// On release, the direction is up rotated by the current swing angle, and the
					// strength is linear in the fill; a fill of 0.5 gives 400 + 0.5 * 2100 = 1450.
					// The spin passed to Throw is a random ±2.5% of that strength, and the sound
					// offset runs from -0.5 to +0.5 with the fill.
					Vector3 force = Quaternion.Euler(0, 0, powerBarMidAngle + powerBarAngle) * Vector3.up;
					float magnitude = Mathf.Lerp(400, 2500, powerBarFillRate);

                    SoundManager.Instance.Play(SoundManager.eSfx.Throw, powerBarFillRate - 0.5f);
                    player.Throw(force * magnitude, UnityEngine.Random.Range(-0.025f, 0.025f) * magnitude, zones[activeZoneIdx + 1].transform.localScale.x);
					
					if(SkinManager.Instance.currentSkin.ps_launch != null) {
						SkinManager.Instance.currentSkin.ps_launch.transform.position = zones[activeZoneIdx].transform.position + Vector3.back;
						SkinManager.Instance.currentSkin.ps_launch.Play(true);
					}

                    // The mission panel is hidden on the first throw of a run.
                    if (activeZoneIdx == 0)
                        StartCoroutine(GUI_Ingame.Instance.HideMission());

                    // The index advances here, before the flight ends. That is why the landing
                    // checks below treat activeZoneIdx as the target and +1 and +2 as skips.
                    activeZoneIdx++;
                    canCheckPlayerArrive = true;
				}
				else if(zones.Count > activeZoneIdx + 1) {
					Vector3 d = zones[activeZoneIdx + 1].transform.position - player.transform.position;

					// Vector3.Angle is unsigned, so the sign of the cross product's z picks the
					// side and yields a signed rotation about z.
					float orientation = Vector3.Cross(Vector3.up, d).z > 0 ? 1 : -1;

					powerBarMidAngle = orientation * Vector3.Angle(Vector3.up, d);
					// The swing half-width in degrees grows with the target's scale; a scale of
					// 1.2 gives ±24.
					powerBarAngleMax = zones[activeZoneIdx + 1].transform.localScale.x * 20;
					
					// Swing speed in radians per second is 2 for the first zones, then rises by
					// 0.09 per zone. For example, nZone 20 gives 2 + 15 * 0.09 = 3.35, and the
					// speed is capped at 10 from nZone 94 on.
					if(nZone < 5)
						powerBarAngleSpeed = 2;
					else
						powerBarAngleSpeed = Mathf.Min(2 + (nZone - 5) * 0.09f, 10);
					
					powerBarSinT += Time.deltaTime * powerBarAngleSpeed;
					powerBarAngle = Mathf.Sin(powerBarSinT) * powerBarAngleMax;

					player.PowerBarRotate(powerBarMidAngle + powerBarAngle);
					player.PowerBarFill(0);
				}
			}
        }
		
		// Landing resolution. Under 27 * scale is a perfect and under 90 * scale a normal hit, so
		// a scale-1 zone is perfect within 27 units. The zone one past the target is tried first,
		// then the one two past, then the target itself. Each hit returns at once so only one zone
		// is credited, and stopping outside all three counts as a miss.
		if(canCheckPlayerArrive) {
			if(player.IsStopped()) {
				canCheckPlayerArrive = false;

                float distance;
                if (zones.Count > activeZoneIdx + 1)
                {
                    distance = Util.GetDistance2D(player.transform.position, zones[activeZoneIdx + 1].transform.position);

                    if (distance < 27 * zones[activeZoneIdx + 1].transform.localScale.x)
                    {
                        OnZoneEntered(zones[activeZoneIdx + 1], true);
                        return;
                    }
                    else if (distance < 90 * zones[activeZoneIdx + 1].transform.localScale.x)
                    {
                        OnZoneEntered(zones[activeZoneIdx + 1], false);
                        return;
                    }
                }

                if (zones.Count > activeZoneIdx + 2)
                {
                    distance = Util.GetDistance2D(player.transform.position, zones[activeZoneIdx + 2].transform.position);
                    if (distance < 27 * zones[activeZoneIdx + 2].transform.localScale.x)
                    {
                        OnZoneEntered(zones[activeZoneIdx + 2], true);
                        return;
                    }
                    else if (distance < 90 * zones[activeZoneIdx + 2].transform.localScale.x)
                    {
                        OnZoneEntered(zones[activeZoneIdx + 2], false);
                        return;
                    }
                }
                
                distance = Util.GetDistance2D(player.transform.position, zones[activeZoneIdx].transform.position);
                if (distance < 27 * zones[activeZoneIdx].transform.localScale.x)
                    OnZoneEntered(zones[activeZoneIdx], true);
                else if (distance < 90 * zones[activeZoneIdx].transform.localScale.x)
                    OnZoneEntered(zones[activeZoneIdx], false);
                else
                    OnZoneMissed();
            }
			else {
				// During flight, the target height moves a fraction of the way toward 400 above
				// the player each frame. Nearby zones are tinted live with the same radii as the
				// landing checks, showing which ring a stop would count as.
				camYNeed += (player.transform.position.y + 400 - camY) * Time.deltaTime;

				if(zones.Count > activeZoneIdx + 1) {
					float distance = Util.GetDistance2D(player.transform.position, zones[activeZoneIdx + 1].transform.position);

					if(distance < 27 * zones[activeZoneIdx + 1].transform.localScale.x) {
						zones[activeZoneIdx + 1].Colorize(true, 0);
					}
					else if(distance < 90 * zones[activeZoneIdx + 1].transform.localScale.x) {
						zones[activeZoneIdx + 1].Colorize(false, 0);
						zones[activeZoneIdx + 1].SetAsNewTarget(false);
					}
					else {
						zones[activeZoneIdx + 1].Decolorize();
					}
				}

                if (zones.Count > activeZoneIdx + 2)
                {
					float distance = Util.GetDistance2D(player.transform.position, zones[activeZoneIdx + 2].transform.position);
					
					if(distance < 27 * zones[activeZoneIdx + 2].transform.localScale.x) {
						zones[activeZoneIdx + 2].Colorize(true, 0);
					}
					else if(distance < 90 * zones[activeZoneIdx + 2].transform.localScale.x) {
						zones[activeZoneIdx + 2].Colorize(false, 0);
						zones[activeZoneIdx + 2].SetAsNewTarget(false);
					}
					else {
						zones[activeZoneIdx + 2].Decolorize();
					}
                }
				float distance2 = Util.GetDistance2D(player.transform.position, zones[activeZoneIdx].transform.position);
				
				if(distance2 < 27 * zones[activeZoneIdx].transform.localScale.x) {
					zones[activeZoneIdx].Colorize(true, 0);
				}
				else if(distance2 < 90 * zones[activeZoneIdx].transform.localScale.x) {
					zones[activeZoneIdx].Colorize(false, 0);
					zones[activeZoneIdx].SetAsNewTarget(false);
				}
				else {
					zones[activeZoneIdx].Decolorize();
				}
				
				// The launch zone, one below the target, loses its tint once the player is beyond
				// its hit radius. The index is at least 1 here because the throw incremented it.
				distance2 = Util.GetDistance2D(player.transform.position, zones[activeZoneIdx - 1].transform.position);

				if(distance2 > 90 * zones[activeZoneIdx - 1].transform.localScale.x) {
					zones[activeZoneIdx - 1].Decolorize();
                }
				
				// Holding alpha at 0 during flight makes the bar fade in again after each landing.
				powerBarAlpha = 0;
			}
		}

        // The bar is visible only while the player is at rest and there is a zone left to throw
        // at.
        player.PowerBarShow(player.IsStopped() && zones.Count > activeZoneIdx + 1);

        // Keeps the background particle emitter 300 units left of and 100 units above the top-left
        // screen corner as the camera moves.
        Vector3 ppos = SkinManager.Instance.currentSkin.ps_background.transform.position;
        ppos.x = Camera.main.transform.position.x - screenWidthHalf - 300;
        ppos.y = Camera.main.transform.position.y + screenHeightHalf + 100;
        SkinManager.Instance.currentSkin.ps_background.transform.position = ppos;
	}
	
	void LateUpdate() {
		// Exponential easing toward camYNeed, at rate 2 when the target is lower or below zero and
		// 5 otherwise. For example, a 100-unit upward gap closes by about 8 units in a 60 fps
		// frame.
		camY += (camYNeed - camY) * Time.deltaTime * ((camYNeed < 0 || camYNeed < camY) ? 2 : 5);
		// Camera x is pinned to 0, so zones and the player are placed relative to the screen
		// half-width around x = 0.
		Camera.main.transform.position = new Vector3(0, camY, -100);
    }
    #endregion

    #region Game Functions
    /// <summary>
    /// Resets the run state and builds a fresh layout. player must be assigned before Clear, which
    /// moves it. The list must be empty before the base zone is re-added, and the star point must
    /// be set before AddZone so that new zones avoid it. The coroutine finishes in its first step.
    /// </summary>
    public IEnumerator Init() {
        SkinManager.Instance.currentSkin.highscoreText.localPosition = Vector3.down * 10000;
        SkinManager.Instance.currentSkin.highscoreLine.localPosition = Vector3.down * 10000;
        SkinManager.Instance.currentSkin.overtakeText.transform.localPosition = Vector3.down * 10000;
        SkinManager.Instance.currentSkin.overtakeLine.localPosition = Vector3.down * 10000;

        player = SkinManager.Instance.currentSkin.player;

        player.InitSkin();
        player.Live();
        
        camY = camYNeed = 0;
        
		score = 0;
		nZone = 0;
        nperfect = 0;

        GUI_Ingame.Instance.SetScore(score);

        continuePrice = 1;
        weeklyHiscore = Gamelogic.Instance.GetMyWeeklyHighScore();

        Clear();
        
		zones.Add(SkinManager.Instance.currentSkin.baseZone);

        // Star x lands on a random side: its magnitude lies between 20% of the half-width and 100
        // units in from the edge, and a coin flip picks the sign. With a half-width of 500 it
        // falls within ±100 to ±400.
        zoneStarPos.x = UnityEngine.Random.Range(-screenWidthHalf + 100, -screenWidthHalf * .2f) * Mathf.Sign(UnityEngine.Random.value - .5f);
        zoneStarPos.y = UnityEngine.Random.Range(7000f, 20000f);
        zoneStarPos.z = 0;
        SkinManager.Instance.currentSkin.zoneStar.position = zoneStarPos;
        player.SetStarPos(zoneStarPos);
        
        // Five zones form the starting chain, so zones holds indices 0 to 5 and zones[1] is the
        // first target.
        AddZone();
		AddZone();
		AddZone();
		AddZone();
		AddZone();

		activeZoneIdx = 0;
		zones[1].SetAsNewTarget(true);
		zones[1].SetPlaySfx(true);
		
		achConsecutivePerfects = 0;
		consecutivePerfects = 0;
        
		SkinManager.Instance.currentSkin.goContinue.gameObject.SetActive(false);

        SkinManager.Instance.currentSkin.ps_background.Play();
        
        // On a first run the camera starts 4000 units below and eases toward -3000 while the
        // tutorial animation plays. isInited stays false, so no input or landing checks run until
        // TutContinueAfterAnim.
        if(!Gamelogic.Instance.IsTutorialCompleted()) {
            camYNeed = -3000;
            camY = -4000;
            isTutorialAnimShowing = true;
            TutorialAnimHowToPlay.Instance.gameObject.SetActive(true);
            StartCoroutine(GUI_Ingame.Instance.HideMission());
        }
        else {
            isInited = true;
        }



        tutLastSafePos = player.transform.position;

        isAlreadyContinued = false;

        // Starts the extra-star effect at a point a million units below view.
        StartCoroutine(SkinManager.Instance.currentSkin.extraStarForPerfectEffect.Show(Vector3.down * 1000000, 1));

        yield break;
    }

    /// <summary>
    /// Tutorial step that raises the camera target to -1500, partway back toward the play area.
    /// </summary>
    public void TutContinueAfterAnim0() {
        camYNeed = -1500;
    }

    /// <summary>
    /// After 0.1 s this brings the camera to the play area and enables play. After a further second
    /// it hides the animation, marks the tutorial done and fades the music in if sound is on. Until
    /// completion is marked, OnZoneEntered adds no zones and OnZoneMissed resets the throw instead
    /// of ending the game.
    /// </summary>
    public IEnumerator TutContinueAfterAnim() {
        yield return new WaitForSeconds(0.1f);
        
        isTutorialAnimShowing = false;
        
        camYNeed = -0.1f;
        
        isInited = true;

        yield return new WaitForSeconds(1);

        TutorialAnimHowToPlay.Instance.gameObject.SetActive(false);

        Gamelogic.Instance.SetTutorialCompleted();

        if (Gamelogic.Instance.IsSoundOn() && Gamelogic.Instance.music != null) {
            Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.MusicFadeIn(2));
        }

        GUI_Ingame.Instance.SetTutorial(false);
    }
    
	/// <summary>
	/// Appends one zone above the last, with size and gap drawn from tiers chosen by nZone. Up to
	/// zone 9, scales run 0.9 to 1.5 and gaps 350 to 450 + 10 * nZone (350 to 500 at zone 5). Zones
	/// 10 to 19 shrink and widen their gaps by 15 per zone. From zone 20 on, scales run 0.6 to 1.1
	/// and gaps are mostly 450 to 700.
	/// </summary>
	void AddZone() {
		nZone++;

		float zoneScale = 1;
		float distance = 1;
		
        if (nZone < 10)
        {
            zoneScale = Random.Range(0.9f, 1.5f);
			distance = UnityEngine.Random.Range(350f, 450f + (nZone * 10f));
		}
		else if(nZone < 20) {
			if(UnityEngine.Random.value < 0.8f) {
				zoneScale = Random.Range(0.9f, 1.35f);
			}
			else {
				zoneScale = Random.Range(0.7f, 1f);
			}
			
			distance = UnityEngine.Random.Range(350f, 450f + (nZone * 15f));
		}
		else {
			if(UnityEngine.Random.value < 0.6f) {
				zoneScale = Random.Range(0.8f, 1.1f);
			}
			else {
				zoneScale = Random.Range(0.6f, 1f);
			}
			
			if(UnityEngine.Random.value < 0.8f) {
				distance = UnityEngine.Random.Range(450f, 700f);
			}
			else {
				distance = UnityEngine.Random.Range(350f, 550f);
			}
		}
		
		// With an empty list, the first zone is placed relative to y = -250.
		Vector3 prevZonePosition = zones.Count > 0 ? zones[zones.Count - 1].transform.position : new Vector3(0, -250, 0);

		float maxDistanceToPerfectInHalfUnits = 80 * zoneScale;

		Vector3 zonePosition = Vector3.zero;

		float w = screenWidthHalf;

        // x keeps a margin of 80 * scale + 20 from each screen edge; scale 1 leaves 100 units on
        // each side.
        zonePosition.x = Random.Range(-w + maxDistanceToPerfectInHalfUnits + 20, w - maxDistanceToPerfectInHalfUnits - 20);
		
        zonePosition.y = prevZonePosition.y + distance;
		
        // A zone within 300 units of the star's height is pushed 100 units further from it
        // vertically. A zone still near the star on both axes is mirrored to the star's opposite
        // x.
        if(Mathf.Abs(zonePosition.y - zoneStarPos.y) < 300) {
			zonePosition.y += Mathf.Sign(zonePosition.y - zoneStarPos.y) * 100;
        }
		
        if(Mathf.Abs(zonePosition.y - zoneStarPos.y) < 600 && Mathf.Abs(zonePosition.x - zoneStarPos.x) < 300) {
			zonePosition.x = -zoneStarPos.x;
        }

		// Runway chance and reward grow with nZone. The first five zones get neither; from zone 50
		// on the chance is 30% and the reward 0.7 to 1.
		float runwayProbability = 0;
		
		float reward = 0;
		
		if(nZone <= 5) {
			runwayProbability = 0;
			reward = 0;
		}
		else if(nZone < 15) {
			runwayProbability = 0.1f;
			reward = Random.Range(0.25f, 0.4f);
		}
		else if(nZone < 30) {
			runwayProbability = 0.15f;
			reward = Random.Range(0.3f, 0.55f);
		}
		else if(nZone < 50) {
			runwayProbability = 0.25f;
			reward = Random.Range(0.6f, 0.8f);
		}
		else {
			runwayProbability = 0.3f;
			reward = Random.Range(0.7f, 1f);
		}

		Zone obj = Instantiate(SkinManager.Instance.currentSkin.zonePrefab);
		obj.name = "Zone " + nZone;
		obj.transform.parent = transform;
		obj.Set(nZone, zonePosition, zoneScale, UnityEngine.Random.value < runwayProbability, reward);
		
		// Incline zone to the star very near the start star
		float starDist = Util.GetDistance2D(zonePosition, zoneStarPos);
		// Zones within 500 units of the star are turned toward it, then offset by -55 degrees; all
		// others stay unrotated.
		if(starDist < 500) {
			Vector3 diff = zoneStarPos - zonePosition;
			diff.Normalize();

			float orientation = Vector3.Cross(Vector3.up, diff).z > 0 ? 1 : -1;
			
			obj.transform.rotation = Quaternion.Euler(0, 0, orientation * Vector3.Angle(Vector3.up, diff) - 55);
		}
		else {
			obj.transform.rotation = Quaternion.identity;
		}
        
		zones.Add(obj);
        
		// Both zone-adding methods increment nZone and append, so zones[k] holds the k-th spawned
		// zone. Adding zone 10 therefore hides zones[1], keeping nine spawned zones active behind
		// the newest.
		if(nZone >= 10)
			zones[nZone - 9].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Places one of three fixed tutorial zones chosen by x. A value of 0 is centered 550 above the
	/// previous zone, 1 sits a quarter screen width left and 500 above, and any other value sits a
	/// quarter width right and 600 above. All have no runway, no reward and no rotation.
	/// </summary>
	void AddZoneTutorial(int x) {
		nZone++;
		
		Vector3 prevZonePosition = zones.Count > 0 ? zones[zones.Count - 1].transform.position : new Vector3(0, -250, 0);

        Vector3 zonePosition = Vector3.zero;

		float zoneScale = 1;

		if(x == 0) {
			zonePosition = new Vector3(0, prevZonePosition.y + 550, 0);
            zoneScale = 1.35f;
        }
		else if(x == 1) {
			zonePosition = new Vector3(-Gamelogic.Instance.GetScreenWidth() * 0.25f, prevZonePosition.y + 500, 0);
            zoneScale = 1.15f;
        }
		else {
			zonePosition = new Vector3(Gamelogic.Instance.GetScreenWidth() * 0.25f, prevZonePosition.y + 600, 0);
            zoneScale = 1.15f;
        }

		Zone obj = Instantiate(SkinManager.Instance.currentSkin.zonePrefab);
		obj.name = "Zone " + nZone;
		obj.transform.parent = transform;
		obj.Set(nZone, zonePosition, zoneScale, false, 0);
		obj.transform.rotation = Quaternion.identity;

		zones.Add(obj);
	}
	
	/// <summary>
	/// Credits a landing on z. A zone one past the expected target counts as a skip: triple points,
	/// two new zones instead of one, and the index advanced. A zone two past gives ten times the
	/// points and three new zones. Any other zone that is not the target returns before scoring.
	/// </summary>
	void OnZoneEntered(Zone z, bool isPerfect) {
		int allTimeSkipCount = Gamelogic.Instance.GetAllTimeSkipCount();

		Gamelogic.Instance.MissionSystem.ZoneHit();

		int nz = 1, scoreIncrease = 1;
        
        if (z != zones[activeZoneIdx])
        {
            if (z == zones[activeZoneIdx + 1])
            {
                // A perfect skip made while the index is still 1, that is, from the first throw.
                if (activeZoneIdx == 1 && isPerfect)
                    PluginManager.social.ReportAchievement(eAchievement.DoubleBullseye, 100);

                PluginManager.social.ReportAchievement(eAchievement.Cheater, 100);
                
                allTimeSkipCount++;
                Gamelogic.Instance.SetAllTimeSkipCount(allTimeSkipCount);

                Gamelogic.Instance.MissionSystem.ZoneSkipped();

				PluginManager.social.ReportAchievement(eAchievement.Skipper, (float)allTimeSkipCount / 50 * 100);
				
                nz = 2;
                activeZoneIdx++;

                scoreIncrease *= 3;
            }
            else if (z == zones[activeZoneIdx + 2])
            {
                PluginManager.social.ReportAchievement(eAchievement.Cheater, 100);
				
				allTimeSkipCount++;
                Gamelogic.Instance.SetAllTimeSkipCount(allTimeSkipCount);

                Gamelogic.Instance.MissionSystem.ZoneSkipped();

				PluginManager.social.ReportAchievement(eAchievement.Skipper, (float)allTimeSkipCount / 50 * 100);
				
                nz = 3;
                activeZoneIdx += 2;

                scoreIncrease *= 10;
            }
            else
                return;
        }

		// Distance achievements report progress as a percentage; activeZoneIdx 5 gives 50 toward
		// the 10-zone one.
		PluginManager.social.ReportAchievement(eAchievement.NotSoFar, (float)activeZoneIdx / 10 * 100);
		PluginManager.social.ReportAchievement(eAchievement.QuiteFar, (float)activeZoneIdx / 25 * 100);
		PluginManager.social.ReportAchievement(eAchievement.FarFarAway, (float)activeZoneIdx / 50 * 100);

        if (player.didCollideWithWallSinceThrow)
        {
            PluginManager.social.ReportAchievement(eAchievement.Ricochet, 100);
            
            if(isPerfect)
                PluginManager.social.ReportAchievement(eAchievement.RicochetPro, 100);
        }

        // Score is 0 only at the first credited landing of a run, so the play count rises once per
        // run.
        if(score == 0)
            Gamelogic.Instance.MissionSystem.IncreasePlayCount();

        if(isPerfect)
            SoundManager.Instance.Play(SoundManager.eSfx.Perfect);
        else
            SoundManager.Instance.Play(SoundManager.eSfx.Success);

        // A perfect adds the run's perfect count on top of the base points. The third perfect on
        // the expected target earns 1 + 3 = 4; a perfect single skip that is the first perfect
        // earns 3 + 1 = 4.
        int earnedScore = isPerfect ? scoreIncrease + (++nperfect) : scoreIncrease;

		score += earnedScore;
		
		GUI_Ingame.Instance.SetScore(score);
		
		z.GetComponent<Zone>().Colorize(isPerfect, nperfect);
		
		int myHighscore = Gamelogic.Instance.GetHighscore();
        // While the highscore text is still parked at y = -10000 the y < 0 test passes; once slid
        // up beside the zones it normally fails, so the indicator shows once. A zero highscore
        // never triggers it, and the overtake check is skipped on a landing that triggers this
        // one.
        if(score >= myHighscore && SkinManager.Instance.currentSkin.highscoreText.position.y < 0 && myHighscore > 0) {
            StartCoroutine(ShowHiscoreIndicator());
        }
        else if(score > weeklyHiscore && weeklyHiscore > 0) {
            weeklyHiscore = 0;
            string name = Gamelogic.Instance.GetPlayerInFrontOfMeInWeeklyTournament();
            if(name != null)
                StartCoroutine(ShowOvertakeIndicator(name));
        }

		if(score >= 100 && activeZoneIdx < 25)
			PluginManager.social.ReportAchievement(eAchievement.Impossible, 100);

        Gamelogic.Instance.MissionSystem.ScoreReached(earnedScore);

        // After the tutorial, one zone is spawned per zone advanced, so the number of zones ahead
        // stays the same.
        if (Gamelogic.Instance.IsTutorialCompleted())
            for(int i = 0; i < nz; ++i)
                AddZone();

		if(isPerfect) {
			Gamelogic.Instance.MissionSystem.PerfectMade();

			PluginManager.social.ReportAchievement(eAchievement.Perfect, 100);
			
			if(activeZoneIdx == 1) {
				PluginManager.social.ReportAchievement(eAchievement.Bullseye, 100);

				Gamelogic.Instance.MissionSystem.FirstZonePerfect();
			}
			
			int allTimePerfectCount = Gamelogic.Instance.GetAllTimePerfectCount();
			allTimePerfectCount++;
			Gamelogic.Instance.SetAllTimePerfectCount(allTimePerfectCount);

			PluginManager.social.ReportAchievement(eAchievement.PerfectCollector, (float)allTimePerfectCount / 50 * 100);
			PluginManager.social.ReportAchievement(eAchievement.PerfectManiac, (float)allTimePerfectCount / 100 * 100);
			
			++achConsecutivePerfects;
			++consecutivePerfects;

            Gamelogic.Instance.MissionSystem.ConsecutivePerfectsMade(achConsecutivePerfects);

            // Every third perfect in a row awards one star and plays the effect at the zone.
            // achConsecutivePerfects is not reset here, so six perfects in a row give two stars.
            if (consecutivePerfects == 3)
            {
                consecutivePerfects = 0;
                Gamelogic.Instance.AddStars(1);
                
                SoundManager.Instance.Play(SoundManager.eSfx.StarRewarded);
                
                StartCoroutine(SkinManager.Instance.currentSkin.extraStarForPerfectEffect.Show(z.transform.position, z.transform.localScale.x));
            }

			PluginManager.social.ReportAchievement(eAchievement.PerfectCombo, achConsecutivePerfects * 100f / 3);
			PluginManager.social.ReportAchievement(eAchievement.PerfectMaster, achConsecutivePerfects * 100f / 5);
			
			if(achConsecutivePerfects == 3)
				PluginManager.social.ReportAchievement(eAchievement.PerfectCombo, 100);
			else if(achConsecutivePerfects == 5)
				PluginManager.social.ReportAchievement(eAchievement.PerfectMaster, 100);

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("Consecutive", achConsecutivePerfects.ToString());
            
            PluginManager.analytics.TrackEvent(eEvent.CompleteAPerfect, param);
        }
        else {
            consecutivePerfects = 0;
            achConsecutivePerfects = 0;
        }

		// Passes the target role and its sound to the next zone; the guard covers the case where
		// no zone lies beyond.
		zones[activeZoneIdx].SetPlaySfx(false);

        if (zones.Count > activeZoneIdx + 1) {
            zones[activeZoneIdx + 1].SetAsNewTarget(true);
            zones[activeZoneIdx + 1].SetPlaySfx(true);
        }
        tutLastSafePos = player.transform.position;
    }
    
	/// <summary>
	/// After the tutorial a miss ends the game. During it, the throw's index advance is undone, the
	/// player returns to the last safe position and the camera target is set 250 units above.
	/// </summary>
	void OnZoneMissed() {
        if (Gamelogic.Instance.IsTutorialCompleted())
            StartCoroutine(GameOver());
        else
        {
            activeZoneIdx--;
            player.transform.position = tutLastSafePos;
            camYNeed = player.transform.position.y + 250;
            zones[activeZoneIdx].Colorize(false, 0);
        }
    }

    public int GetScore() {
        return score;
    }

	public int GetNPerfect() {
		return nperfect;
	}
    #endregion

    #region Enumerations
	/// <summary>
	/// The isInited guard makes repeat calls return at once, and clearing the flag stops Update.
	/// After the death sound and a 1 s pause, this fades the music, waits for the continue offer to
	/// end, then either revives the player or switches to the results state.
	/// </summary>
	IEnumerator GameOver() {
		if(!isInited)
			yield break;

		isInited = false;
        yield return new WaitForEndOfFrame();

		player.Die();

		SoundManager.Instance.Play(SoundManager.eSfx.GameOver);

		yield return new WaitForSeconds(1);
		
		Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.MusicFadeOut(2));

		yield return StartCoroutine(ShowContinue());
		
		Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.MusicFadeIn(3));

		if(isContinueSelected) { // Continue is selected
			Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("StarsOwned", Gamelogic.Instance.GetStars().ToString());
            PluginManager.analytics.TrackEvent(eEvent.ContinueGame, param);
			
			int allTimeContinueCount = Gamelogic.Instance.GetAllTimeContinueCount();
			allTimeContinueCount++;
			Gamelogic.Instance.SetAllTimeContinueCount(allTimeContinueCount);
			
			PluginManager.social.ReportAchievement(eAchievement.LittleHelp, (float)allTimeContinueCount / 5 * 100);
			PluginManager.social.ReportAchievement(eAchievement.NeverTooHigh, (float)allTimeContinueCount / 20 * 100);
			PluginManager.social.ReportAchievement(eAchievement.Maximalist, (float)allTimeContinueCount / 50 * 100);

            // ShowContinue has already doubled continuePrice, so half of it is the price the
            // player was shown. For example, with an offer of 2 the price is now 4 and 2 stars are
            // deducted.
            Gamelogic.Instance.AddStars(-(continuePrice / 2));

            Gamelogic.Instance.MissionSystem.ContinueUsed();

			player.Live();

            SoundManager.Instance.Play(SoundManager.eSfx.Success);

            // Same rollback as a tutorial miss: the throw advanced the index, so it steps back to
            // the launch zone and the player is placed at the last safe position.
            activeZoneIdx--;
            player.transform.position = tutLastSafePos;
            camYNeed = player.transform.position.y + 250;
            zones[activeZoneIdx].Colorize(false, 0);

            isContinueSelected = false;
            isAlreadyContinued = true;
            // isInited is set last so that Update resumes only once the revive is fully set up.
            isInited = true;
        }
        else {
            Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.ChangeState(Gamelogic.eState.results));
		}
	}
	
	/// <summary>
	/// Destroys every spawned zone but keeps index 0, the skin's base zone, then empties the list
	/// and moves the player to its start point. Init re-adds the base zone afterwards.
	/// </summary>
	public void Clear() {
        for(int i = 1; i < zones.Count; i++) {
			DestroyObject(zones[i].gameObject);
		}

        zones.Clear();

		player.transform.position = new Vector3(0, -200, -52);
	}
	
    /// <summary>
    /// Shows the continue button at the player, clamped 150 units inside the screen edges, and
    /// counts down 5 seconds. A release or Escape raycasts at the pointer. Hitting the button with
    /// enough stars buys the continue; hitting it without enough opens the shop and re-checks once
    /// it closes. Hitting nothing, or letting the timer run out, declines and leaves
    /// isContinueSelected false.
    /// </summary>
    IEnumerator ShowContinue() {
		SkinManager.Instance.currentSkin.goContinue.gameObject.SetActive(true);

        Vector3 newPos = player.transform.position;
        float w = screenWidthHalf - 150;
        newPos.x = Mathf.Clamp(newPos.x, -w, w);

        SkinManager.Instance.currentSkin.goContinue.position = newPos;
        SkinManager.Instance.currentSkin.goContinue.GetComponent<Animation>().Play();

		SkinManager.Instance.currentSkin.continuePrice.text = continuePrice.ToString();
		
		GameObject continueSfx = SoundManager.Instance.Play(SoundManager.eSfx.Continue, false);
		
		SkinManager.Instance.currentSkin.continueStarCount.text = Gamelogic.Instance.GetStars() + string.Empty;

        continueRemainingTime = 5;

        while(continueRemainingTime > 0) {
            continueRemainingTime -= Time.deltaTime;

            // Progress runs from 0.75 down to 0.23; with 2.5 s left it is 0.23 + 0.5 * 0.52 =
            // 0.49.
            SkinManager.Instance.currentSkin.continueProgress.material.SetFloat("_Progress", Mathf.Lerp(0.23f, 0.75f, continueRemainingTime / 5));

			yield return 0;

			if(Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.Escape)) {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

				if(hit.transform != null) {
					if(hit.transform == SkinManager.Instance.currentSkin.goContinue) {
						if(Gamelogic.Instance.GetStars() >= continuePrice) {
							if(continueSfx != null)
								Destroy(continueSfx);

							isContinueSelected = true;
							
							SkinManager.Instance.currentSkin.goContinue.gameObject.SetActive(false);
                            continueTime = Time.time;
                            // The price doubles at purchase, and GameOver deducts half of the
                            // doubled value.
                            continuePrice *= 2;
							
							yield break;
						}
						else {
							GUI_Menu.Instance.gameObject.SetActive(true);
							GUI_Menu.Instance.GUI_Main.gameObject.SetActive(false);
							if(continueSfx != null)
								continueSfx.GetComponent<AudioSource>().Pause();
							
							StartCoroutine(GUI_Menu.Instance.ShowShop());
							
							// continueRemainingTime is not decreased while the shop is open, so
							// the offer's countdown is frozen until the shop closes.
							while(GUI_Menu.Instance.GUI_Shop.gameObject.activeInHierarchy) {
								yield return 0;
							}
							
							GUI_Menu.Instance.GUI_Main.gameObject.SetActive(true);
							GUI_Menu.Instance.gameObject.SetActive(false);

							SkinManager.Instance.currentSkin.continueStarCount.text = Gamelogic.Instance.GetStars() + string.Empty;
							
							if(Gamelogic.Instance.GetStars() >= continuePrice) {
								if(continueSfx != null)
									Destroy(continueSfx);
								
								isContinueSelected = true;
								
								SkinManager.Instance.currentSkin.goContinue.gameObject.SetActive(false);
                                continueTime = Time.time;
                                continuePrice *= 2;

                                yield break;
							}
							else {
								if(continueSfx != null)
									continueSfx.GetComponent<AudioSource>().UnPause();
							}
						}
					}
				}
				else {
					if(continueSfx != null) {
						Destroy(continueSfx);
					}
					yield break;
				}
			}
		}
    }
    
    /// <summary>
    /// Over about one second, slides the highscore text in from 500 units right and its line from
    /// 1500 units left along Hermite curves that end at zero velocity. The target height is midway
    /// between the current zone and the next one, so an entry at activeZoneIdx + 1 must exist.
    /// </summary>
    IEnumerator ShowHiscoreIndicator() {
		
		Vector3 posTTo = SkinManager.Instance.currentSkin.highscoreText.position;
        posTTo.x = -Gamelogic.Instance.GetScreenWidth() * 0.4f;
        posTTo.y = (zones[activeZoneIdx].transform.position.y + zones[activeZoneIdx+1].transform.position.y) / 2;

		Vector3 posTFrom = posTTo + Vector3.right * 500;

		Vector3 posLTo = SkinManager.Instance.currentSkin.highscoreLine.position;
		posLTo.y = posTTo.y - 50;
		
		Vector3 posLFrom = posLTo + Vector3.left * 1500;

		float t = 0;

		while(t < 1) {
			t += Time.deltaTime;
			SkinManager.Instance.currentSkin.highscoreText.position = Util.Hermite(posTFrom, Vector3.left * 500, posTTo, Vector3.zero, t);
			SkinManager.Instance.currentSkin.highscoreLine.position = Util.Hermite(posLFrom, Vector3.right * 1000, posLTo, Vector3.zero, t);

            yield return new WaitForEndOfFrame();
		}
    }

    IEnumerator ShowOvertakeIndicator(string name) {
        SkinManager.Instance.currentSkin.overtakeText.text = "You've passed " + name + " in the tournament!";

		Vector3 posTTo = SkinManager.Instance.currentSkin.overtakeText.transform.position;
        posTTo.x = -Gamelogic.Instance.GetScreenWidth() * 0.4f;
        posTTo.y = (zones[activeZoneIdx].transform.position.y + zones[activeZoneIdx + 1].transform.position.y) / 2;

		Vector3 posTFrom = posTTo + Vector3.right * 500;

		Vector3 posLTo = SkinManager.Instance.currentSkin.overtakeLine.position;
		posLTo.y = posTTo.y - 25;
		
		Vector3 posLFrom = posLTo + Vector3.left * 1500;

		float t = 0;

		while(t < 1) {
			t += Time.deltaTime;
			SkinManager.Instance.currentSkin.overtakeText.transform.position = Util.Hermite(posTFrom, Vector3.left * 500, posTTo, Vector3.zero, t);
			SkinManager.Instance.currentSkin.overtakeLine.position = Util.Hermite(posLFrom, Vector3.right * 1000, posLTo, Vector3.zero, t);

            yield return new WaitForEndOfFrame();
		}
    }
    #endregion
}

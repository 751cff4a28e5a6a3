/*
 * Tracks the chosen ball and which balls are unlocked, saving the choice in PlayerPrefs under
 * "CBI". The choice is an index: -1 is the skin-matched default ball, -2 is a random pick, and 0
 * and up are entries of balls. One ball unlocks per missionsPerUnlock missions, based on the
 * mission system's current level. A ball's isUnlocked flag is refreshed each time it is fetched
 * through GetBall or GetCurrentBall.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallManager : MonoBehaviour
{

	public const int missionsPerUnlock = 5;
	public static BallManager instance;

	public bool isDebugMode;

	public List<Ball> defaultBalls;
	public List<Ball> balls;
	public int debugBallIndex = 1;

	int currentBallIndex = -3;	// -3 means not loaded yet

	void Awake()
	{
		instance = this;

		// Loads the saved choice first; debug mode then replaces it with debugBallIndex.
		currentBallIndex = GetCurrentBallIndex();
        
		if (isDebugMode) {
			currentBallIndex = debugBallIndex;
		}

		for (int i = 0; i < balls.Count; i++) {
			balls[i].index = i;
		}

		for (int i = 0; i < defaultBalls.Count; i++) {
			defaultBalls[i].isUnlocked = true;
		}
	}
    
	void OnApplicationPause(bool pause) 
	{
		if (pause) {
			// Saves the choice when the app is paused.
			PlayerPrefs.SetInt ("CBI", currentBallIndex);
		}
	}

	bool GetUnlockedStatus(int index)
	{
		int missionIndex = Gamelogic.Instance.MissionSystem.CurrentLevel - 1;

		// At level 11, missionIndex 10 gives 10 / 5 = 2, so balls 0 and 1 report unlocked.
		return (missionIndex / missionsPerUnlock > index);
	}
    
	public int GetUnlockMissionIdx(int index)
	{
		return (index + 1) * missionsPerUnlock;
	}
    
	// -1 means default (no unlocked)
	public int GetLastUnlockedBallIndex(int level)
	{
		// Level 11 gives 10 / 5 - 1 = 1, and levels 1 to 5 give -1.
		return (level - 1) / missionsPerUnlock - 1;
	}
    
	// -1 means default (no unlocked)
	int GetMaxAvailableBall()
	{
		int missionIndex = Gamelogic.Instance.MissionSystem.CurrentLevel - 1;

		return (missionIndex / missionsPerUnlock) - 1;
	}

	public Ball GetDefaultBall()
	{
		int skinIndex = SkinManager.Instance.skin;
		return defaultBalls[skinIndex];
	}

	public Ball GetBall(int index)
	{
		Ball current = balls[index];
		current.isUnlocked = GetUnlockedStatus(index);

		return current;
	}

	public Ball GetCurrentBall()
	{
		if (currentBallIndex == -1) { 
			return GetDefaultBall();
		}
        
		if (currentBallIndex == -2) { // random
			int maxAvailableBall = GetMaxAvailableBall();
			// The integer Random.Range excludes its upper bound, so the pick runs from -1
			// (default) to maxAvailableBall.
			int currentIdx = Random.Range(-1, (maxAvailableBall + 1));

			if (currentIdx == -1) {
				return GetDefaultBall();
			} else {
				Ball current = (currentIdx < balls.Count) ? balls[currentIdx] : GetDefaultBall();
				current.isUnlocked = GetUnlockedStatus(currentIdx);
				return current;
			}
		}
        
		// A stored index past the end of the list falls back to the first ball.
		if (currentBallIndex >= balls.Count) {
			currentBallIndex = 0;
		}

		Ball ball = balls[currentBallIndex];
		ball.isUnlocked = GetUnlockedStatus(currentBallIndex);
		return ball;
	}

	// -1:default, -2:random, built-in ball :0~
	public int GetCurrentBallIndex()
	{
		if (currentBallIndex == -3) {
			currentBallIndex = PlayerPrefs.GetInt ("CBI", -1);

			int maxAvailableBall = GetMaxAvailableBall();
			// Lowers a saved choice that current progress does not allow and stores the lowered
			// value; -2 and -1 never exceed the minimum of -1, so they are kept.
			if (!isDebugMode && currentBallIndex > maxAvailableBall) {
				currentBallIndex = maxAvailableBall;
				PlayerPrefs.SetInt("CBI", maxAvailableBall);
			}
		}
		return currentBallIndex;
	}

	public void SetCurrentBallIndex(int index)
	{
		// Only the upper end is limited, so -1 and -2 pass through unchanged.
		currentBallIndex = Mathf.Min(index, balls.Count - 1);
        
		PlayerPrefs.SetInt("CBI", currentBallIndex);
	}

}

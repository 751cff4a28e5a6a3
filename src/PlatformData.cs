/*
 * Holds the build's platform settings as public static fields: feature switches, the target store
 * and its link, ad network keys, and identifier tables for purchases, leaderboards and
 * achievements. Each value comes from a field initializer that runs when the class is first
 * touched. None of the fields is readonly, so any code can overwrite them at runtime.
 */
using UnityEngine;

public class PlatformData
{
	/************************************************
							General
	************************************************/
	public static bool EnableNotifications = true;
	public static bool EnableMoreGames = true;
	/// <summary>
	/// Changing Store does not touch StoreLink, which starts as an empty string.
	/// </summary>
	public static eStore Store = eStore.GooglePlay;
	public static string StoreLink = string.Empty;

	/************************************************
					Game services features
	************************************************/
	public static bool EnableIAPs = true;	
	public static bool EnableLeaderboards = true;
	public static bool EnableAchievements = true;
	public static bool EnableCloud = true;	

	/************************************************
					Ads networks data
	************************************************/
	public static string ChartboostAppID = "YOUR_CHARTBOOST_APP_ID";
	/// <summary>
	/// The signature is kept in a separate field from ChartboostAppID.
	/// </summary>
	public static string ChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
	public static string UnityAdAppID = "YOUR_UNITY_ADS_APP_ID";
	public static string AppLovin_SdkKey = "YOUR_APPLOVIN_SDK_KEY";

	/// <summary>
	/// Facebook is the only feature switch here that starts off, while every other Enable flag
	/// starts on.
	/// </summary>
	public static bool EnableFacebook = false;

	/************************************************
						Game data
	************************************************/
	public static string[] IAPs = new string[]
	{
		"intothecircle.stars1",
		"intothecircle.stars2",
		"intothecircle.stars3",
		"intothecircle.ultimate"
	};

	/// <summary>
	/// PublicKey is a plain public string with no validation.
	/// </summary>
	public static string PublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

	/// <summary>
	/// Holds a single id at index 0, matching eLeaderboard.HiScore, which has the value 0.
	/// </summary>
	public static string[] Leaderboards = new string[] 
	{
		"YOUR_LEADERBOARD_ID_HISCORE"
	};

	/// <summary>
	/// Holds 21 ids, one per eAchievement member, so every member cast to int indexes this array.
	/// For example, Bullseye is 9 and Maximalist is 20, the last valid index.
	/// </summary>
	public static string[] Achievements = new string[]
	{		
		"YOUR_ACHIEVEMENT_ID_01",
		"YOUR_ACHIEVEMENT_ID_02",
		"YOUR_ACHIEVEMENT_ID_03",
		"YOUR_ACHIEVEMENT_ID_04",
		"YOUR_ACHIEVEMENT_ID_05",
		"YOUR_ACHIEVEMENT_ID_06",
		"YOUR_ACHIEVEMENT_ID_07",
		"YOUR_ACHIEVEMENT_ID_08",
		"YOUR_ACHIEVEMENT_ID_09",
		"YOUR_ACHIEVEMENT_ID_10",
		"YOUR_ACHIEVEMENT_ID_11",
		"YOUR_ACHIEVEMENT_ID_12",
		"YOUR_ACHIEVEMENT_ID_13",
		"YOUR_ACHIEVEMENT_ID_14",
		"YOUR_ACHIEVEMENT_ID_15",
		"YOUR_ACHIEVEMENT_ID_16",
		"YOUR_ACHIEVEMENT_ID_17",
		"YOUR_ACHIEVEMENT_ID_18",
		"YOUR_ACHIEVEMENT_ID_19",
		"YOUR_ACHIEVEMENT_ID_20",
		"YOUR_ACHIEVEMENT_ID_21"
	};
}

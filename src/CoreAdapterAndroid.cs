using UnityEngine;
using System;

/// <summary>
/// The core adapter on an Android device: the review prompt and the local notifications go to the
/// game's Java plug-in through Unity's Android bridge.
/// </summary>
public class CoreAdapterAndroid : ICoreAdapter
{
	const string PLUGIN_CLASS = "com.game.core.CorePlugin";

	// Seconds between repeats, by eNotificationRepeatInterval (None, Hour, Day, Week).
	static readonly long[] REPEAT_SECONDS = { 0, 3600, 86400, 604800 };

	private AndroidJavaClass plugin;

	public CoreAdapterAndroid () { }


	protected override void Init()
	{
		plugin = new AndroidJavaClass(PLUGIN_CLASS);
	}


	public override void AskForReview(int launchesUntilPromt, float hoursUntilFirstPromt, float hoursBetweenPrompts, string title, string IngameMessage)
	{
		if (PlayerPrefs.GetInt("RateNever", 0) == 1) return;

		string rate = PlayerPrefs.GetString("LastRate", "no");

		if (rate != "no" && (DateTime.Now - DateTime.Parse(rate)).TotalMinutes < (int)(hoursBetweenPrompts * 60f))
		{
			return;
		}

		plugin.CallStatic("showReviewPrompt", title, IngameMessage);
		PlayerPrefs.SetString("LastRate", DateTime.Now.ToString());
	}

	public override void SendLocalNotification(float seconds, string message, CoreManager.eNotificationRepeatInterval repeat)
	{
		plugin.CallStatic("scheduleNotification", (long)seconds, message, REPEAT_SECONDS[(int)repeat]);
	}
}

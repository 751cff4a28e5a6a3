/*
 * Core adapter whose platform services return fixed values or do nothing. Cloud data is an
 * in-memory string that starts empty, and the store link is the fixed text Editor. AskForReview
 * only reads the RateNever and LastRate PlayerPrefs.
 */
using UnityEngine;
using System;



public class CoreAdapterEditor : ICoreAdapter
{
	private string cloudData = string.Empty;

	public CoreAdapterEditor () { }


    protected override void Init() { }


	public override void AskForReview(int launchesUntilPromt, float hoursUntilFirstPromt, float hoursBetweenPrompts, string title, string IngameMessage)
	{
        if (PlayerPrefs.GetInt("RateNever", 0) == 1) return;

        string rate = PlayerPrefs.GetString("LastRate", "no");

        // "no" is the default when LastRate is unset, which skips the time check.
        if (rate != "no")
        {
            DateTime lastRate = DateTime.Parse(rate);
            // For example, hoursBetweenPrompts 1.5 gives 90 minutes, so a LastRate 30 minutes old
            // returns early.
            if ((DateTime.Now - lastRate).TotalMinutes < (int)(hoursBetweenPrompts * 60f))
            {
                return;
            }
        }
	}

	public override bool IsCracked()
	{
		return false;
	}
	
	public override string GetCloudData()
	{
		return cloudData;
	}
	
	public override void LoadCloudData()
	{

	}
	
	public override string GetStoreLink()
	{
		return "Editor";
	}
	
	public override void RegisterPushnotification()
	{
	

	}
	
	public override void ReviewNow()
	{

	}
	


    public override void SaveCloudData(string data)
	{
	
	}

    public override void SendLocalNotification(float seconds, string message, CoreManager.eNotificationRepeatInterval repeat)
    {
     
    }
}

/*
 * Forwards review prompts, cloud saves, store-link lookups, a cracked-build check and notification
 * requests to the ICoreAdapter given at construction. When that adapter is null, each call logs a
 * message and returns a fallback (null, empty string or false) instead of throwing.
 * OnCloudDataArrived is a public callback slot that this class never raises itself.
 */
using UnityEngine;

public class CoreManager
{

    public System.Action<string> OnCloudDataArrived;

    /// <summary>
    /// Passed unchanged to the adapter's SendLocalNotification.
    /// </summary>
    public enum eNotificationRepeatInterval { None=0, Hour=1,Day=2,Week=3};

    public CoreManager(ICoreAdapter coreAdapter)
    {
        this.coreAdapter = coreAdapter;
    }

    public void ReviewNow ()
    {
        if (coreAdapter != null) { coreAdapter.ReviewNow(); }
        else Debug.Log("There is no coreAdapter attached!");
    }
    public void AskForReview (int launchesUntilPromt, float hoursUntilFirstPromt, float hoursBetweenPrompts, string title, string IngameMessage)
    {
        if (coreAdapter != null) { coreAdapter.AskForReview(launchesUntilPromt, hoursUntilFirstPromt, hoursBetweenPrompts, title, IngameMessage); }
        else Debug.Log("There is no coreAdapter attached!");
    }

    public void LoadCloudData()
    {
        if (coreAdapter != null) {  coreAdapter.LoadCloudData(); }
        else Debug.Log("There is no coreAdapter attached!");
       
    }

    public void SaveCloudData(string data)
    {
        // Only a stored 0 blocks saving; a missing key reads as -1, so saves go through by
        // default.
        if (PlayerPrefs.GetInt("CloudEnabled", -1) == 0) return;
        if (coreAdapter != null) { coreAdapter.SaveCloudData(data); return; }
        Debug.Log("There is no coreAdapter attached!");
    }

    public string GetCloudData()
    {
        if (coreAdapter != null) { return coreAdapter.GetCloudData(); }
        Debug.Log("There is no coreAdapter attached!");
        // Returns null here but an empty string from GetStoreLink, so callers must null-check this
        // result.
        return null;
    }

    public string GetStoreLink()
    {
        if (coreAdapter != null) { return coreAdapter.GetStoreLink(); }
        Debug.Log("There is no coreAdapter attached!");
        return string.Empty;
    }

   public bool IsCracked()
    {
        if (coreAdapter != null) { return coreAdapter.IsCracked(); }
        Debug.Log("There is no coreAdapter attached!");
        return false;
    }

    public void SendLocalNotification(float seconds, string message, eNotificationRepeatInterval repeat)
    {
        if (coreAdapter != null)
        {
            coreAdapter.SendLocalNotification(seconds,message, repeat);
        }  else Debug.Log("There is no coreAdapter attached!");
    }

    public void RegisterPushnotification()
    {
        if (coreAdapter != null)
        {
            coreAdapter.RegisterPushnotification();
        }
        else Debug.Log("There is no coreAdapter attached!");
    }

    /// <summary>
    /// Set only by the constructor and may be null; every method checks it before use.
    /// </summary>
    private ICoreAdapter coreAdapter;
}

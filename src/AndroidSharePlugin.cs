using UnityEngine;

public class AndroidSharePlugin
{
    public static void ShareText(string subject, string body)
    {
        // Only do this if we're on the right platform
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        _pluginClass.CallStatic("shareText", subject, body);
    }

    public static void ShareTextToFacebook(string title, string message)
    {
        // Only do this if we're on the right platform
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        _pluginClass.CallStatic("shareTextToFacebook", title, message);
    }

    static AndroidJavaObject _plugin;
    static AndroidJavaClass _pluginClass;

    /// <summary>
    /// Runs once, before first use. Off Android it leaves both fields null, so each share method
    /// must keep its platform check ahead of calling _pluginClass.
    /// </summary>
    static AndroidSharePlugin()
    {
        // Only do this if we're on the running on the right platform
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        _pluginClass = new AndroidJavaClass("com.ralbenia.sharetext.MainActivity");
        _plugin = _pluginClass.CallStatic<AndroidJavaObject>("instance");
    }
}

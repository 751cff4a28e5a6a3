/*
 * Analytics adapter whose tracking calls do nothing; Init only defers itself until a connection
 * exists.
 */
using UnityEngine;
using System.Collections.Generic;


public class AnalyticsAdapterEditor : IAnalyticsAdapter
{

	public AnalyticsAdapterEditor() { }


	public override void Init()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
            PluginManager.OnConnectionOpened += Init;
            return;
		}
        // Drops the pending retry once online.
        PluginManager.OnConnectionOpened -= Init;
	}


    public override void TrackEvent(eEvent e, bool timed = false) { }
	

    public override void TrackEvent(eEvent e, Dictionary<string, string> par, bool timed = false) { }


}

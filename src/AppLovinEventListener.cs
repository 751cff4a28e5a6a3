/*
 * Forwards each string given to its private handler to subscribers of a static event.
 */
using System;
using UnityEngine;

public class AppLovinEventListener : MonoBehaviour
{
	public static event Action<string> OnAppLovinEventReceived;

	private void onAppLovinEventReceived(string ev)
	{
		if (OnAppLovinEventReceived != null) OnAppLovinEventReceived(ev);
	}
}

/*
 * Takes an incoming URL, uses the text after "://" as a command, waits for the relevant Splash
 * flag, then opens the game, share dialog, shop or more-games screen. For menu transitions,
 * menuanimspeed saves the menu animation speed while it is forced to 10 for one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class DeepLinkHandler : MonoBehaviour {
	float menuanimspeed;

	void Awake()
	{
		// Persists across scene loads so links can still be handled after the scene changes.
		DontDestroyOnLoad(this);
	}

	public void OnOpenWithUrl(string url)
	{
		StartCoroutine(HandleDeepLink(url));
	}

	IEnumerator HandleDeepLink(string url) {
		string[] url_parts = url.Split(new[] {"://"}, System.StringSplitOptions.None);
		string cmd = url_parts[1];

		switch(cmd) {
		case "ingame":
			while(!Splash.isReadyToHandleDeepLink) yield return 0;

			// Only switches state when not already in game.
			if(Gamelogic.Instance.state != Gamelogic.eState.ingame) {
				menuanimspeed = GUI_Menu.Instance.menuAnimSpeed;
				GUI_Menu.Instance.menuAnimSpeed = 10;
				GUI_Menu.Instance.GoBack();
				StartCoroutine(ResetMenuAnimSpeed(()=>{
					Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.ChangeState(Gamelogic.eState.ingame));
				}));
			}
			break;
		case "fbpost":
			while(!Splash.isAnimFinished) yield return 0;

			GUI_Menu.Instance.StartCoroutine(GUI_Menu.Instance.ShowShareDialog());
			break;
		case "shop":
			while(!Splash.isReadyToHandleDeepLink) yield return 0;

			menuanimspeed = GUI_Menu.Instance.menuAnimSpeed;
			GUI_Menu.Instance.menuAnimSpeed = 10;
			GUI_Menu.Instance.GoBack();
			StartCoroutine(ResetMenuAnimSpeed(()=>{		
				GUI_Menu.Instance.StartCoroutine(GUI_Menu.Instance.ShowShop());
			}));
			break;
		case "moregames":
			while(!Splash.isAnimFinished) yield return 0;

			PluginManager.ads.ShowMoreGames(eAdNetwork.Chartboost);
			break;
		}
	}

	/// <summary>
	/// Waits one second, restores the speed saved before GoBack, then runs the follow-up action.
	/// </summary>
	IEnumerator ResetMenuAnimSpeed(ActionDelegate del) {
		yield return new WaitForSeconds(1f);
		GUI_Menu.Instance.menuAnimSpeed = menuanimspeed;
		del();
	}

	private delegate void ActionDelegate();
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts form requests to the leaderboard server. AddParams collects the fields of the next
/// request; StartRequest sends them and answers a ResponseMsg.
/// </summary>
public class WebRequestHandler : MonoBehaviour {
	public static WebRequestHandler Instance;

	// The server address is a setting: LEADERBOARD_URL, or set by the host before requests go.
	public static string HOST_URL_USER_CMD = Environment.GetEnvironmentVariable("LEADERBOARD_URL") ?? string.Empty;

	Dictionary<string, string> parameters = new Dictionary<string, string>();

	void Awake() {
		Instance = this;
	}

	public void AddParams(string key, string value) {
		parameters[key] = value;
	}

	public void StartRequest(string url, Action<ResponseMsg> callback) {
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> p in parameters)
			form.AddField(p.Key, p.Value);
		parameters.Clear();
		StartCoroutine(Request(url, form, callback));
	}

	IEnumerator Request(string url, WWWForm form, Action<ResponseMsg> callback) {
		ResponseMsg msg = new ResponseMsg();
		msg.errorCode = (int)eErrorCodes.connectionError;
		if (string.IsNullOrEmpty(url)) {
			Debug.Log("WebRequestHandler: no server address set");
		} else {
			WWW www = new WWW(url, form);
			yield return www;
			if (www.error != null) {
				Debug.Log("WebRequestHandler: " + www.error);
			} else {
				// The answer is {"errorCode":N,"data":"<json text>"}.
				Hashtable answer = MiniJSON.JsonDecode(www.text) as Hashtable;
				if (answer != null && answer["errorCode"] != null) {
					msg.errorCode = Convert.ToInt32(answer["errorCode"]);
					msg.data = answer["data"] as string;
				} else {
					Debug.Log("WebRequestHandler: unreadable answer: " + www.text);
				}
			}
		}
		if (callback != null) callback(msg);
	}
}

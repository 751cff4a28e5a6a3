// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, real HTTP through HttpClient
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// GET without a form, else a form-urlencoded POST; runs in the background, isDone flips when done.
	public class WWW : CustomYieldInstruction {
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string err, body;

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public string text { get { return done && body != null ? body : ""; } }
		public override bool keepWaiting { get { return !done; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			this.url = url;
			Task.Run(async () => {
				try {
					var res = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					body = await res.Content.ReadAsStringAsync();
					if (!res.IsSuccessStatusCode) err = "HTTP " + (int)res.StatusCode;
				} catch (Exception e) {
					err = e.Message;
				}
				done = true;
			});
		}
	}
}

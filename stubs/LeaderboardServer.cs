// Stand-in for the game's weekly leaderboard server: an HttpListener on 127.0.0.1 answering the four eServerCommands from memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

public class LeaderboardServer {
	class User {
		public int id, lastRank, rewarded;
		public string gcId, name;
		public long score, lastScore;
	}

	static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	readonly TimeSpan period;
	readonly object sync = new object();
	readonly List<User> users = new List<User>();
	DateTime periodStart = DateTime.UtcNow;
	HttpListener listener;

	public string Url;

	public LeaderboardServer(TimeSpan period) {
		this.period = period;
	}

	public void Start() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() {
		if (listener != null) listener.Close();
	}

	void Serve() {
		while (true) {
			HttpListenerContext c;
			try {
				c = listener.GetContext();
			} catch (Exception) {
				return;
			}
			try {
				string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
				byte[] answer = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(body)));
				c.Response.ContentType = "application/json";
				c.Response.OutputStream.Write(answer, 0, answer.Length);
				c.Response.Close();
			} catch (Exception) {
			}
		}
	}

	// Users by score this period (ties by id), best first; rank = index + 1.
	List<User> Ranking() {
		List<User> list = new List<User>(users);
		list.Sort((a, b) => a.score != b.score ? b.score.CompareTo(a.score) : a.id.CompareTo(b.id));
		return list;
	}

	// A finished period moves scores to lastScore and ranks to lastRank (0 for who did not score).
	void RollPeriod() {
		if (DateTime.UtcNow - periodStart < period) return;
		List<User> list = Ranking();
		for (int i = 0; i < list.Count; i++) {
			User u = list[i];
			u.lastRank = u.score > 0 ? i + 1 : 0;
			u.lastScore = u.score;
			u.score = 0;
			u.rewarded = 0;
		}
		periodStart = DateTime.UtcNow;
	}

	static string Reply(eCode code, object data) {
		Dictionary<string, object> envelope = new Dictionary<string, object>();
		envelope["errorCode"] = (int)code;
		envelope["data"] = data == null ? "" : JsonSerializer.Serialize(data, json);
		return JsonSerializer.Serialize(envelope, json);
	}

	static Dictionary<string, object> Data(object value) {
		Dictionary<string, object> d = new Dictionary<string, object>();
		d["data"] = value;
		return d;
	}

	// The eErrorCodes numbers this server answers.
	enum eCode { ok = 0, userNotFound = 12, userDataCannotUpdate = 14, commandNotFound = 17, invalidGamecenterID = 18, cannotInsertUser = 20 }

	string Answer(NameValueCollection form) {
		lock (sync) {
			RollPeriod();
			string cmd = form["cmd"], gcId = form["gcId"];
			if (cmd == "1001") return Reply(eCode.ok, Leaderboard());
			if (cmd != "1002" && cmd != "1003" && cmd != "1004") return Reply(eCode.commandNotFound, null);
			if (string.IsNullOrEmpty(gcId)) return Reply(eCode.invalidGamecenterID, null);
			User user = users.Find(u => u.gcId == gcId);
			if (cmd == "1002") {
				long score;
				if (!long.TryParse(form["score"], out score) || score < 0) return Reply(eCode.userDataCannotUpdate, null);
				if (user == null) {
					if (string.IsNullOrEmpty(form["name"])) return Reply(eCode.cannotInsertUser, null);
					user = new User { id = users.Count + 1, gcId = gcId, name = form["name"] };
					users.Add(user);
				} else if (!string.IsNullOrEmpty(form["name"])) {
					user.name = form["name"];
				}
				user.score = Math.Max(user.score, score);
				return Reply(eCode.ok, Data(user.id));
			}
			if (user == null) return Reply(eCode.userNotFound, null);
			if (cmd == "1003") return Reply(eCode.ok, Data(user.lastRank));
			int rewarded, rank;
			if (!int.TryParse(form["rewarded"], out rewarded) || !int.TryParse(form["rank"], out rank)) return Reply(eCode.userDataCannotUpdate, null);
			user.rewarded = rewarded;
			return Reply(eCode.ok, Data(user.lastRank));
		}
	}

	Dictionary<string, object> Leaderboard() {
		List<User> list = Ranking();
		List<object> rows = new List<object>();
		for (int i = 0; i < list.Count; i++) {
			User u = list[i];
			Dictionary<string, object> row = new Dictionary<string, object>();
			row["_id"] = u.id;
			row["score"] = u.score;
			row["lastScore"] = u.lastScore;
			row["name"] = u.name;
			row["lastRank"] = u.lastRank;
			row["rank"] = i + 1;
			row["rewarded"] = u.rewarded;
			rows.Add(row);
		}
		Dictionary<string, object> answer = Data(rows);
		answer["stime"] = new DateTimeOffset(periodStart).ToUnixTimeSeconds();
		if (list.Count > 0 && list[0].score > 0) {
			Dictionary<string, object> best = new Dictionary<string, object>();
			best["score"] = list[0].score;
			best["name"] = list[0].name;
			answer["bestPly"] = best;
		}
		return answer;
	}
}

// Stand-in for the Unity engine (UnityEngine): Debug, PlayerPrefs, Screen, QualitySettings, enums and attributes
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum KeyCode { None = 0, Escape = 27 }
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public static class Debug {
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 1080 by 1920 here, whereas Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class QualitySettings {
		/// <summary>
		/// The value is only stored and changes nothing here, while Unity uses it to sync frames to
		/// the display.
		/// </summary>
		public static int vSyncCount = 1;
	}

	// Kept in the text file named by PLAYERPREFS_FILE, one key a line ("i:Name=1", "f:Name=1.5",
	// "s:Name=text"), written on every change; memory only when the setting is unset.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;

		static string FilePath { get { string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); return string.IsNullOrEmpty(p) ? null : p; } }

		static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }

		public static void Reload() {
			string path = FilePath;
			if (path == null && prefs != null) return;
			prefs = new Dictionary<string, object>();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				int eq = line.IndexOf('=');
				if (line.Length < 3 || line[1] != ':' || eq < 0) continue;
				string key = Unescape(line.Substring(2, eq - 2)), v = line.Substring(eq + 1);
				switch (line[0]) {
				case 'i': prefs[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
				case 'f': prefs[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
				case 's': prefs[key] = Unescape(v); break;
				}
			}
		}

		public static void Save() {
			string path = FilePath;
			if (path == null || prefs == null) return;
			var sb = new StringBuilder();
			foreach (var kv in prefs) {
				object v = kv.Value;
				string t = v is int ? "i" : v is float ? "f" : "s";
				string s = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : v is int ? ((int)v).ToString(CultureInfo.InvariantCulture) : Escape((string)v);
				sb.Append(t).Append(':').Append(Escape(kv.Key).Replace("=", "\\q")).Append('=').Append(s).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(path, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; ++i) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'q' ? '=' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Every change rewrites the file at once, whereas Unity writes to disk only on Save or
		/// when the application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
}

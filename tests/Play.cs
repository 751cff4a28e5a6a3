// Test helpers: each test plays the game as a fresh start of the program (its own load context, so
// no static is left over from another test), through the example's scenes and typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	static readonly string[] Own = { "Tests", "Game", "Stubs", "Example" };

	class Fresh : AssemblyLoadContext {
		public Fresh() : base(true) { }
		protected override Assembly Load(AssemblyName name) {
			return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	// Runs the static method body of type T as a new start of the program, with the given PlayerPrefs file.
	public static void Isolated(Type t, string body, string prefsFile = null) {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Fresh ctx = new Fresh();
		Assembly tests = ctx.LoadFromAssemblyPath(typeof(Play).Assembly.Location);
		try {
			tests.GetType(t.FullName).GetMethod(body, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		} catch (TargetInvocationException e) {
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		} finally {
			tests.GetType("Play").GetMethod("Stop").Invoke(null, null);
			ctx.Unload();
		}
	}

	public static List<string> Log = new List<string>();

	// Boots the example (level 0 loads at the first frame) and plays the commands.
	public static void Start(params string[] commands) {
		Log.Clear();
		EngineHost.Log = s => Log.Add(s);
		UnityEngine.Random.InitState(7);
		Example.Boot();
		Do(commands);
	}

	public static void Do(params string[] commands) {
		foreach (string c in commands) {
			Example.Run(c, TextWriter.Null);
		}
	}

	// Up to the menu after the splash.
	public static void ToMenu() {
		Start("wait 7");
	}

	// As a player watching the power bar: waits until it points at the zone above the ball, then holds
	// for the fill that carries the ball that far times reach (1: onto the zone's centre).
	public static void Throw(float reach = 1) {
		Player player = SkinManager.Instance.currentSkin.player;
		Vector3 d = Vector3.zero;
		foreach (Zone z in Gamelogic.Instance.gameMode.zones) {
			d = z.transform.position - player.transform.position;
			d.z = 0;
			if (d.y > 100) {
				break;
			}
		}
		for (int i = 0; i < 1000 && Vector3.Angle(player.powerBarContainer.rotation * Vector3.up, d) > 1; i++) {
			EngineHost.Frame();
		}
		float fill = (2.5f * d.magnitude * reach - 400) / 2100;
		Do("hold " + (2 * fill + Time.deltaTime).ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 4");
	}

	public static string Text(string name) {
		TextMesh t = GameObject.Find(name).GetComponent<TextMesh>();
		return t.text;
	}

	public static bool Shown(string name) {
		GameObject go = GameObject.Find(name);
		return go != null && go.activeInHierarchy;
	}

	public static bool Logged(string part) {
		return Log.Any(l => l.Contains(part));
	}

	public static void Stop() {
		if (Example.Server != null) {
			Example.Server.Stop();
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): AudioSource, AudioClip, AudioListener (no sound: state, and a log line when a source plays or stops)
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		bool paused;
		public void Play() { isPlaying = true; paused = false; Log("Play"); }
		public void Stop() { isPlaying = paused = false; Log("Stop"); }
		void Log(string what) { Debug.Log("AudioSource: " + what + " " + (clip != null ? clip.name : "(no clip)")); }
		public void Pause() { if (isPlaying) paused = true; isPlaying = false; }
		public void UnPause() { if (paused) isPlaying = true; paused = false; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}
}

// Stand-in for the Unity engine (UnityEngine): Camera (orthographic, no rotation)
using System;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Color backgroundColor;

		// The first active, enabled camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject g in EngineHost.objects) if (g.tag == "MainCamera" && g.activeInHierarchy) {
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// World units per screen pixel: the view is 2 * orthographicSize high.
		float unit { get { return 2 * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}
}

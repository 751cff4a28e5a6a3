// Stand-in for the Unity engine (UnityEngine): Resources, assets by path
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		internal static Dictionary<string, Object> registry = new Dictionary<string, Object>();

		// A blank asset of the type, made once for the path: a prefab (an
		// object under an inactive holder) with the component, or an object named after the file.
		public static T Load<T>(string path) where T : Object {
			Object o;
			if (!registry.TryGetValue(path, out o)) {
				string file = path.Substring(path.LastIndexOf('/') + 1);
				if (typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(GameObject)) {
					GameObject holder = new GameObject("Resources/" + path);
					holder.SetActive(false);
					GameObject g = new GameObject(file);
					g.transform.parent = holder.transform;
					o = typeof(T) == typeof(GameObject) ? (Object)g : g.AddComponent(typeof(T));
					Object.DontDestroyOnLoad(holder);
				} else {
					o = (Object)Activator.CreateInstance(typeof(T));
					o.name = file;
				}
				registry[path] = o;
			}
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (typeof(T) == typeof(GameObject)) return (T)(Object)go;
			return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(Object)go.GetComponent(typeof(T)) : o as T;
		}
	}
}

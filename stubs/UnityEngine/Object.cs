// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		string objName;
		public HideFlags hideFlags;
		internal bool destroyed;

		// A component's name is its GameObject's name, as in Unity.
		public virtual string name { get { return objName; } set { objName = value; } }

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original) { return EngineHost.Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, true, position, rotation); }
		internal Object ShallowClone() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		// The components of type T on active objects.
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject g in EngineHost.objects) if (g.activeInHierarchy) foreach (Component c in g.components) if (c is T) found.Add((T)(Object)c);
			return found.ToArray();
		}

		// Destroy takes effect at the end of the frame (or t game seconds later).
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj != null) EngineHost.destroyQueue.Add(new Tuple<Object, float>(obj, Time.time + t)); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0); }
		public static void DestroyImmediate(Object obj) { if (obj != null) EngineHost.DestroyNow(obj); }

		// Marks the root GameObject to survive Application.LoadLevel.
		public static void DontDestroyOnLoad(Object obj) {
			GameObject g = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (g == null) return;
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			g.keepOnLoad = true;
		}

		// Destroyed objects compare equal to null.
		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}
}

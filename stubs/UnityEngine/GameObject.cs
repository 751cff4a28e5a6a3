// Stand-in for the Unity engine (UnityEngine): GameObject
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity's tag setter throws for a tag that
		/// is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelfValue = true, keepOnLoad;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			EngineHost.objects.Add(this);
		}
		// The components get Awake and OnEnable together once all are added.
		public GameObject(string name, params Type[] components) : this(name) {
			EngineHost.defer++;
			try { foreach (Type t in components) AddComponent(t); } finally { EngineHost.defer--; }
			EngineHost.Flush();
		}

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			EngineHost.Touch(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType);
			EngineHost.Attach(this, c);
			if (c is MonoBehaviour) EngineHost.Touch((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		// Calls the method (private too) on every component that has it; inactive objects get nothing.
		public void SendMessage(string methodName, object value = null) {
			if (!activeInHierarchy) return;
			bool got = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName, value == null ? 0 : 1) ?? EngineHost.FindMethod(c.GetType(), methodName, value == null ? 1 : 0);
				if (m == null || c.destroyed) continue;
				got = true;
				EngineHost.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!got) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) {
			foreach (GameObject g in EngineHost.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			return EngineHost.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}
}

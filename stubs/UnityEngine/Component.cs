// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour && gameObject != null) EngineHost.Touch((MonoBehaviour)this);
			}
		}
		public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		// Engine state: Awake/OnEnable/Start done, place in the update order, running coroutines.
		internal bool awoken, enableCalled, started, pending;
		internal long order;
		internal List<Coroutine> routines = new List<Coroutine>();

		internal bool live { get { return awoken && !destroyed && isActiveAndEnabled; } }

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine) {
			string n = routine.GetType().Name;
			return StartCoroutine(routine, n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n);
		}
		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.Log("Error: Coroutine '" + methodName + "' couldn't be started: no such method"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string routineName) {
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Error: Coroutine '" + routineName + "' couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routineName = routineName };
			c.stack.Push(routine);
			routines.Add(c);
			EngineHost.routines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(string methodName) {
			// This also stops coroutines started from an IEnumerator whose method has this name;
			// Unity's string overload stops only coroutines that were started by name.
			foreach (Coroutine c in routines.ToArray()) if (c.routineName == methodName) c.Stop();
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in routines.ToArray()) c.Stop();
		}
	}
}

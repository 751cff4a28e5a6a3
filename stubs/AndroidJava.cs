// Stand-in for Unity's Android Java bridge: logs each call with its arguments.
using System;
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject {
		protected string className;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			Log("new", args);
		}

		protected void Log(string method, object[] args) {
			Debug.Log("AndroidJava " + className + "." + method + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a))) + ")");
		}

		// An object answer is a new object of this class; other answers are the type's default.
		T Answer<T>() {
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default(T);
		}

		public void Call(string method, params object[] args) {
			Log(method, args);
		}

		public T Call<T>(string method, params object[] args) {
			Log(method, args);
			return Answer<T>();
		}

		public void CallStatic(string method, params object[] args) {
			Log(method, args);
		}

		public T CallStatic<T>(string method, params object[] args) {
			Log(method, args);
			return Answer<T>();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}

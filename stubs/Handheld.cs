// Stand-in for Unity's Handheld: logs the activity indicator turning on and off.
namespace UnityEngine {
	public static class Handheld {
		public static void StartActivityIndicator() {
			Debug.Log("Handheld: StartActivityIndicator");
		}

		public static void StopActivityIndicator() {
			Debug.Log("Handheld: StopActivityIndicator");
		}
	}
}

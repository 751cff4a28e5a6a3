// Stand-in for Unity's Handheld: logs the activity indicator turning on and off.
namespace UnityEngine {
	public static class Handheld {
		public static bool activityIndicator;

		public static void StartActivityIndicator() {
			activityIndicator = true;
			Debug.Log("Handheld: StartActivityIndicator");
		}

		public static void StopActivityIndicator() {
			activityIndicator = false;
			Debug.Log("Handheld: StopActivityIndicator");
		}
	}
}

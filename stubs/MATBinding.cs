// Stand-in for the MAT attribution SDK: logs its calls and counts measured sessions.
using UnityEngine;

namespace MATSDK {
	public static class MATBinding {
		public static int SessionsMeasured;

		public static void Init(string advertiserId, string conversionKey) {
			Debug.Log("MAT: Init " + advertiserId + " " + conversionKey);
		}

		public static void SetPackageName(string packageName) {
			Debug.Log("MAT: SetPackageName " + packageName);
		}

		public static void SetDelegate(bool enable) {
			Debug.Log("MAT: SetDelegate " + enable);
		}

		public static void MeasureSession() {
			SessionsMeasured++;
			Debug.Log("MAT: MeasureSession #" + SessionsMeasured);
		}
	}
}

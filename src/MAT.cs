/*
 * Starts the MATBinding measurement library once on Awake with fixed keys, package name and
 * delegate flag. It measures a session at startup and again each time the app resumes from pause.
 */
using UnityEngine;
using MATSDK;


public class MAT: MonoBehaviour
{
    void Awake() {
        DontDestroyOnLoad(this);
        MATBinding.Init("YOUR_ADVERTISER_ID", "YOUR_CONVERSION_KEY");
        MATBinding.SetPackageName("com.dorlevio.intothecircle");
        MATBinding.SetDelegate(true);
        MATBinding.MeasureSession();
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus == false) {
            MATBinding.MeasureSession();
        }
    }
}

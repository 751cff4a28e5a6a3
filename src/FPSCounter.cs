using UnityEngine;

// Add this script to a camera to show the current framerate
// Attached to the main camera we get a general framerate
// Attach to other cameras to get specific info (useful for debugging multiple camera situations)
[ExecuteInEditMode]
public class FPSCounter : MonoBehaviour {
	private const bool DRAW_FPS = true;
	
    public static FPSCounter Instance;

    void Awake() {
        Instance = this;
    }
	
    // How often should the number update?
    float updateInterval = 1.0f;

    GUIText gui;
    [HideInInspector] public float fps;

    double lastInterval;
    int frames = 0;

    void Start() {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }


    void OnDisable() {
        if (gui) {
            DestroyImmediate(gui.gameObject);
        }
    }

    void Update() {
        ++frames;

        float timeNow = Time.realtimeSinceStartup;

        // Averages over at least updateInterval seconds of real time, so the time scale has no
        // effect.
        if (timeNow > lastInterval + updateInterval) {
			if(gui == null){
				var go = new GameObject("FPS Display", typeof(GUIText));
				// HideAndDontSave keeps the display out of the hierarchy and scene saves, so
				// OnDisable has to destroy it by hand.
				go.hideFlags = HideFlags.HideAndDontSave;
				go.transform.position = Vector3.zero;
				gui = go.GetComponent<GUIText>();
				
				gui.pixelOffset = new Vector2(20, 50);
			}
            // For example, 58 frames over 1.02 s gives 56.86 FPS, about 17.6 ms.
            fps = (float)frames / (float)(timeNow - lastInterval);
            // The floor avoids dividing by zero when no frames were counted.
            float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
           
			if (gui != null) {
                gui.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + "FPS   " 
					+ Screen.width + "x" + Screen.height;
            }

            frames = 0;
            lastInterval = timeNow;
        }
    }
}

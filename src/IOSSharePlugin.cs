/*
 * Publishes the most recently awakened instance through a static field and keeps it alive across
 * scene loads.
 */
using UnityEngine;

public class IOSSharePlugin : MonoBehaviour {
	
	public static IOSSharePlugin instance;

	void Awake() {
		DontDestroyOnLoad(this);
		instance = this;
	}
}

/*
 * Spins the object about z by speed degrees per second, in LateUpdate.
 */
using UnityEngine;

public class AutoRotating : MonoBehaviour {
	public float speed;
	
	Transform tr;
	void Awake() {
		tr = transform;
	}
	
	void LateUpdate() {
		tr.Rotate(0, 0, speed * Time.deltaTime);
	}
}

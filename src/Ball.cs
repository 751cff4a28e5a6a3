/*
 * Holds per-ball display data; index stays -1 until BallManager numbers the balls list.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	[HideInInspector]
	public bool isUnlocked;
	public GameObject visual;
	public string name = "Default";
	public ParticleSystem trail;

	[HideInInspector]
	public int index = -1;

}

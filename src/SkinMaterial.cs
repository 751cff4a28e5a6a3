/*
 * When enabled, reloads its renderer's material from the current skin's GUI folder in Resources,
 * by the same name rule SkinManager uses.
 */
using UnityEngine;
using System;

public class SkinMaterial : MonoBehaviour {
	void OnEnable() {
		if (SkinManager.Instance != null) {
			string n = GetComponent<MeshRenderer>().material.name;
			n = n.Split(' ')[0];
			GetComponent<MeshRenderer>().material = Resources.Load<Material>("Skin" + SkinManager.Instance.skin + "/GUI/" + n);
		}
	}
}

/*
 * Sets the text colour from colors by skin index, so colors needs one entry per skin.
 */
using UnityEngine;

public class SkinColorText : MonoBehaviour {
	TextMesh tm;
	public Color[] colors;
	
	void Awake() {
		tm = GetComponent<TextMesh>();
	}
	
	void OnEnable() {
		if (SkinManager.Instance != null) {
			RefreshSkin(SkinManager.Instance.skin);
		}
	}
	
	public void RefreshSkin(int skin) {
		tm.color = colors[skin];
	}
}

/*
 * Shows or hides its mesh renderer by the current skin index, on enable and on SkinManager
 * refresh.
 */
using UnityEngine;
public class SkinObjectVisibility : MonoBehaviour {
	public bool[] visibility;
	
	MeshRenderer r;
	
	void Awake() {
		r = GetComponent<MeshRenderer>();
	}
	
	void OnEnable() {
		if (SkinManager.Instance != null) {
			RefreshSkin(SkinManager.Instance.skin);
		}
	}
	
	public void RefreshSkin(int skin) {
		r.enabled = visibility[skin];
	}
}

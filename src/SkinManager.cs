/*
 * Keeps one instantiated skin prefab alive and saves the chosen index in PlayerPrefs. On each
 * change it repaints the camera background and fader, and refreshes every object tagged for skin
 * text colour, visibility or material.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {
	public static SkinManager Instance;
	
	public Skin[] skinPrefabs;
	
	[HideInInspector] public Skin currentSkin;
	[HideInInspector] public int skin = -1;
	
	void Awake() {
		Instance = this;
		SetSkin(PlayerPrefs.GetInt("skin", 0));
	}
	
	public void SetSkin(int s) {
		// skin starts at -1, so the call from Awake always builds a skin.
		if (skin == s) return;
		skin = s;
		PlayerPrefs.SetInt("skin", skin);
		
		// The in-game object's active state carries over to the new instance.
		bool isCurrentSkinGoIsActive = false;
		if (currentSkin != null) {
			isCurrentSkinGoIsActive = currentSkin.ingameObject.activeSelf;
			DestroyImmediate(currentSkin.gameObject);
		}
			
		currentSkin = Instantiate(skinPrefabs[skin]);
		currentSkin.ingameObject.SetActive(isCurrentSkinGoIsActive);
		currentSkin.ingameObject.transform.position = Vector3.zero;
		Camera.main.backgroundColor = currentSkin.backgroundColor;
		
		Gamelogic.Instance.fader.material.color = currentSkin.backgroundColor;
		
		var obj = GameObject.FindGameObjectsWithTag("SkinTextColor");
		for (int i = 0; i < obj.Length; ++i) {
			obj[i].GetComponent<SkinColorText>().RefreshSkin(skin);
		}
		
		obj = GameObject.FindGameObjectsWithTag("SkinVisibility");
		for (int i = 0; i < obj.Length; ++i) {
			obj[i].GetComponent<SkinObjectVisibility>().RefreshSkin(skin);
		}
		
		obj = GameObject.FindGameObjectsWithTag("SkinMaterial");
		for (int i = 0; i < obj.Length; ++i) {
			
			// Instanced material names end in " (Instance)", so the first word is the asset name:
			// in skin 2, "Button (Instance)" loads Skin2/GUI/Button from Resources.
			string n = obj[i].GetComponent<MeshRenderer>().material.name;
			n = n.Split(' ')[0]; 
			obj[i].GetComponent<MeshRenderer>().material = Resources.Load<Material>("Skin" + skin + "/GUI/" + n);
		}
	}
}

/*
 * Parks the object far off screen on Awake; Show moves it to pos at z 0 and grows its uniform
 * scale from 0 to scNeed over about one second.
 */
using UnityEngine;
using System.Collections;
 
public class ExtraStarForPerfectEffect : MonoBehaviour {
	Transform tr;
	
	void Awake()
	{
		tr = transform;
		tr.position = Vector3.down * 100000;
	}

	public IEnumerator Show (Vector3 pos, float scNeed) {
		pos.z = 0;
		tr.position = pos;
		float t = 0;
		float sc = 0;
		
		while (t < 1) {
			t += Time.deltaTime;
			sc = Util.Berp(0, scNeed, t);
			tr.localScale = new Vector3(sc, sc, sc);
			yield return 0;
		}
		
	}
}

/*
 * Runs the start-up splash. It loads scene 1 additively in the background, fades one logo out and
 * a second in, and waits for Gamelogic to exist before allowing deep links. It then fades out,
 * destroys itself and starts Gamelogic's fade.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {
	public static bool isReadyToHandleDeepLink;
	
	public static bool isAnimFinished = false;
	
	public Camera cam;
	public Renderer telmemexSplash;
	public Renderer zipzapSplash;

	public float telmemexWaitTime = 1;
	public float fadeOutTime = 0.5f;
	public float fadeWaitTime = 0.5f;
	public float fadeInTime = 0.5f;
	public float zipzapWaitTime = 2;

	public static bool isPluginManagerAdded = false;
	
	void Awake() {
		isAnimFinished = false;
		// The static flag keeps the plugin manager to one instance across reloads of this scene.
		if (!isPluginManagerAdded) {
			Instantiate(Resources.Load<PluginManager>("PluginManager"));
			isPluginManagerAdded = true;
		}
	}
	
	void Start () {
		// Orthographic size is half the visible height, so this makes the visible width 768 units;
		// 1080x1920 gives a size of 682.7.
		cam.orthographicSize = 1f * Screen.height / Screen.width * 384;

		StartCoroutine(Matinee());
	}
	
	IEnumerator Matinee() {
		Application.LoadLevelAdditiveAsync(1);
		zipzapSplash.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(telmemexWaitTime);

		// fade out telmemex
		float t = 0;
		Color c = Color.white;
		while (t < 1) {
			c.a = 1-t;
			telmemexSplash.material.color = c;
			
			// t rises by 1/fadeOutTime per second, so 0.5 s gives 2 per second. Alpha is forced to
			// 0 after the loop because t overshoots 1.
			t += 1/fadeOutTime*Time.deltaTime;
			yield return 0;
		}
		c.a = 0;
		telmemexSplash.material.color = c;
		telmemexSplash.gameObject.SetActive(false);

		yield return new WaitForSeconds(fadeWaitTime);

		// fade in zipzap
		zipzapSplash.gameObject.SetActive(true);
		t = 0;
		c = Color.white;
		c.a = 0;
		while (t < 1) {
			c.a = t;
			zipzapSplash.material.color = c;
			
			t += 1/fadeInTime*Time.deltaTime;
			yield return 0;
		}
		c.a = 1;
		zipzapSplash.material.color = c;

		while(Gamelogic.Instance == null){
			yield return 0;
		}
		// Waits one more frame after Gamelogic appears before deep links are allowed.
		yield return 0;
		isReadyToHandleDeepLink = true;

		yield return new WaitForSeconds(zipzapWaitTime);

		// fade out zipzap
		t = 0;
		c = Color.white;
		c.a = 1;
		while (t < 1) {
			c.a = 1-t;
			zipzapSplash.material.color = c;
			
			t += 1/fadeOutTime*Time.deltaTime;
			yield return 0;
		}
		c.a = 0;
		zipzapSplash.material.color = c;

		// game in
		Destroy(telmemexSplash.gameObject);
		Destroy(zipzapSplash.gameObject);
		// Destroy is deferred to the end of the frame, so the lines below still run.
		Destroy(gameObject);
		
		
		Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.StartFade());
		
		isAnimFinished = true;
		
	}
}

/*
 * Plays one-shot sound effects. Each Play call spawns a child object with its own AudioSource,
 * fills in the clip for the effect and, by default, destroys the object once the clip ends. It
 * returns null and plays nothing when the game's sound setting is off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;
	
	public AudioClip tap;
	public AudioClip[] success;
	public AudioClip perfect;
	public AudioClip gameover;
	public AudioClip[] inCircle;
	public AudioClip[] outCircle;
	public AudioClip wallHit;
	public AudioClip throwing;
	public AudioClip starRewarded;
	public AudioClip continueTick;
	public AudioClip missionCompleted;
	
	public enum eSfx {
		Tap,
		InCircle,
		OutCircle,
		InCirclePerfect,
		OutCirclePerfect,
		Success,
		Perfect,
		GameOver,
		WallHit,
		Throw,
		StarRewarded,
		Continue,
		MissionCompleted
	}
	
	void Awake() {
		Instance = this;
	}
	
	public GameObject Play(eSfx sfx, bool needToDestroy = true) {
		// A pitch modifier of 0 gives the normal pitch of 1.
		return Play(sfx, 0, needToDestroy);
	}
	
	public GameObject Play(eSfx sfx, float pitchModifier, bool needToDestroy = true) {
		if (!Gamelogic.Instance.IsSoundOn()) return null;

		// A separate source per call lets overlapping effects play at once.
		var obj = new GameObject();
		obj.transform.parent = transform;
		obj.AddComponent<AudioSource>();
		obj.GetComponent<AudioSource>().loop = false;
	
		switch (sfx) {
			case eSfx.Tap: obj.GetComponent<AudioSource>().clip = tap; break;
			
			// Random.Range with ints excludes the max, so any clip in the array can be picked; the
			// perfect variants share the plain pools.
			case eSfx.InCircle: case eSfx.InCirclePerfect: obj.GetComponent<AudioSource>().clip = inCircle[UnityEngine.Random.Range(0, inCircle.Length)]; break;
			case eSfx.OutCircle: case eSfx.OutCirclePerfect: obj.GetComponent<AudioSource>().clip = outCircle[UnityEngine.Random.Range(0, outCircle.Length)]; break;
			
			case eSfx.Success: obj.GetComponent<AudioSource>().clip = success[UnityEngine.Random.Range(0, success.Length)]; break;
			case eSfx.Perfect: obj.GetComponent<AudioSource>().clip = perfect; break;
			
			case eSfx.GameOver: obj.GetComponent<AudioSource>().clip = gameover; break;
			
			case eSfx.WallHit: obj.GetComponent<AudioSource>().clip = wallHit; break;
			case eSfx.Throw: obj.GetComponent<AudioSource>().clip = throwing; break;
			
			case eSfx.StarRewarded: obj.GetComponent<AudioSource>().clip = starRewarded; break;
			case eSfx.Continue: obj.GetComponent<AudioSource>().clip = continueTick; break;
			case eSfx.MissionCompleted: obj.GetComponent<AudioSource>().clip = missionCompleted; break;
		}
	
		// The modifier is added to 1, so 0.2 plays 20% higher and faster.
		obj.GetComponent<AudioSource>().pitch = 1 + pitchModifier;
		obj.GetComponent<AudioSource>().Play();
		
		// The extra 0.1 s keeps the object until playback ends. With needToDestroy false, the
		// caller gets the object and must remove it.
		if (needToDestroy) Destroy(obj, obj.GetComponent<AudioSource>().clip.length + 0.1f);
		
		return obj;
	}
}

/*
 * Loops a scripted how-to-play demo as a four-state machine: a wait, a swinging power bar, a
 * filling bar, then a throw that slides the ball with friction before resetting. It also pulses
 * the continue text and colours the target zone by the ball's distance. On mouse release it moves
 * Gamelogic's tutorial on to its next step.
 */
using UnityEngine;

public class TutorialAnimHowToPlay : MonoBehaviour {
	public static TutorialAnimHowToPlay Instance;
	
	public Transform powerBarContainer;
	public Transform powerBarFilled;
	public Transform ball;
	public Transform hand;
	public Transform pointer;
	public Transform textWait;
	public TextMesh textContinue;
	public TextMesh textLearn;
	
	public Zone zone;
	
	float powerBarMidAngle;
	float powerBarAngle;
	float powerBarSinT = 0;
	float powerBarFillSpeed = 1/3.2f*0.9f;
	float powerBarFillSinT = 0;
	
	int whichTut = 1;
	
	int st = 0;
	float stTime = 0;
	
	Vector3 force;
	Vector3 p;
	Vector3 defP;
	
	float textContAlpha;
	float textContSinT;
	
	void Awake() {
		Instance = this;
		// Starts hidden; Instance lets other code show it.
		gameObject.SetActive(false);
	}
	
	void Start() {
		powerBarFilled.localScale = new Vector3(1, 0, 1);
		powerBarFilled.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 0);
		p = defP = ball.position;
		
		pointer.gameObject.SetActive(false);
		textWait.gameObject.SetActive(true);
		textContinue.gameObject.SetActive(false);
	}
	
	void Update() {
		stTime += Time.deltaTime;
		
		if (st == 0) {
			if (stTime > 3) {
				stTime = 0;
				st = 1;
			}
		} else if (st == 1) {
			powerBarSinT += Time.deltaTime * 2;
			
			powerBarAngle = Mathf.Sin(powerBarSinT) * 30;
			
			powerBarContainer.rotation = Quaternion.Euler(0, 0, powerBarAngle);
			
			// At 2 radians per second, 3.14 s is one full sine period, so the bar swings ±30
			// degrees and ends near 0.
			if (stTime > 3.14f) {
				stTime = 0;
				st = 2;
				
				pointer.gameObject.SetActive(true);
				textWait.gameObject.SetActive(false);

			}
		} else if (st == 2) {
			// The fill ping-pongs between 0 and 1 at about 0.28 per second.
			powerBarFillSinT += Time.deltaTime * powerBarFillSpeed;
			
			if (powerBarFillSinT > 1) {
				powerBarFillSinT = 1;
				powerBarFillSpeed *= -1;
			}
			if (powerBarFillSinT < 0) {
				powerBarFillSinT = 0;
				powerBarFillSpeed *= -1;
			}
			
			powerBarFilled.localScale = new Vector3(1, powerBarFillSinT, 1);
			powerBarFilled.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, powerBarFillSinT);
			
			if (stTime > 1.275f) {
				stTime = 0;
				st = 3;
				
				pointer.gameObject.SetActive(false);
				textWait.gameObject.SetActive(true);
				
				// After 1.275 s the fill is about 0.36, giving a throw speed of roughly 1307 along
				// the bar angle.
				force = Quaternion.Euler(0, 0, powerBarAngle) * Vector3.up * Mathf.Lerp(1200, 1500, powerBarFillSinT);
			}
			
		}
		else if (st == 3) {
			// Uses the same friction rate as the real ball.
			force = Vector3.Lerp(force, Vector3.zero, Time.deltaTime * 2.5f);
			
			// moving
			p += force * Time.deltaTime;
			
			// update pos
			ball.position = p;
			
			// After 3 s the demo resets to the swing state, and the continue text stays shown from
			// then on.
			if (stTime > 3) {
				stTime = 0;
				st = 1;
				ball.position = p = defP;
				force = Vector3.zero;
				powerBarFilled.localScale = new Vector3(1, 0, 1);
				powerBarFilled.GetChild(0).GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 0);
				powerBarFillSinT = 0;
				powerBarSinT = 0;
				
				textContinue.gameObject.SetActive(true);
				textLearn.gameObject.SetActive(false);
			}
		}
		
		textContSinT += Time.deltaTime * 5;
		// Alpha swings between 0.3 and 0.65 about every 1.26 s.
		textContAlpha = Mathf.Lerp(0.3f, 0.65f, (Mathf.Sin(textContSinT) + 1) / 2);
		Color c = textContinue.color;
		c.a = textContAlpha;
		textContinue.color = c;
		
		
		if (Input.GetMouseButtonUp(0)) {
			// The first release counts only once the continue text is shown; after that, each
			// release starts the next tutorial coroutine.
			if (whichTut == 1 && textContinue.gameObject.activeSelf) {
				whichTut = 2;
				Gamelogic.Instance.gameMode.TutContinueAfterAnim0();
			}
			else if (whichTut == 2) {
				Gamelogic.Instance.StartCoroutine(Gamelogic.Instance.gameMode.TutContinueAfterAnim());
			}
		}
		
		
		float dist = Util.GetDistance2D(p, zone.transform.position);
		
		
		// Calls Colorize(true) within 27 times the zone scale, Colorize(false) within 90 times,
		// and Decolorize beyond that.
		if (dist < 27 * zone.transform.localScale.x) {
			zone.Colorize(true);
		}
		else if (dist < 90 * zone.transform.localScale.x) {
			zone.Colorize(false);
		}
		else {
			zone.Decolorize();
		}
		
		
	}
	
}

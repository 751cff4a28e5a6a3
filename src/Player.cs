/*
 * Moves a thrown ball with its own physics. Throw sets a force vector, and each Update then does
 * five things in order: bounces the ball off two side walls mirrored around x = 0, bounces it off
 * active zone walls, pulls it toward the star position when near, applies friction, and moves it.
 * Scale eases toward a target that Live and Die reset, and the facing follows the force direction.
 * InitSkin swaps the visual and trail for the ball chosen in BallManager. The PowerBar methods
 * drive the aiming bar that sits on the ball.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	public Transform powerBarContainer;
	public Transform powerBarEmpty;
	public Transform powerBarFilled;
	
	public GameObject visuals;
	public ParticleSystem psTrail; 
	public ParticleSystem psDie; 
	public ParticleSystem psWallHitRight;
	public ParticleSystem psWallHitLeft;
	
	Renderer powerBarEmptydRenderer;
	Renderer powerBarFilledRenderer;
	
	Transform tr;
	Vector3 p;
	Vector3 force;
	float angForce;
	
	
	Vector3 starPos;
	
	float scale = 1;
	float scaleTo = 1;
	
	float SCALE_SPEED = 3;
	
	/// <summary>
	/// Starts at -1 so the first PowerBarFill call always applies; later calls that change the fill
	/// by less than 0.01 are skipped.
	/// </summary>
	float powerBarFillF = -1;
	
	/// <summary>
	/// No ball index equals -100, so the first InitSkin call always builds the visuals.
	/// </summary>
	int lastSkinUsed = -100;
	
	Vector3 psTrailPos = new Vector3(0, -23, 2);
	
	[HideInInspector] public bool didCollideWithWallSinceThrow;
	
	void Awake() {
		tr = transform;
		p = tr.position;
		powerBarEmptydRenderer = powerBarEmpty.GetComponent<Renderer>();
		powerBarFilledRenderer = powerBarFilled.GetChild(0).GetComponent<Renderer>();
	}
	
	/// <summary>
	/// Also moves the bar onto the ball's current position.
	/// </summary>
	public void PowerBarShow(bool b) {
		powerBarContainer.gameObject.SetActive(b);
		powerBarContainer.position = tr.position;
	}
	public void PowerBarRotate(float angle) {
		powerBarContainer.rotation = Quaternion.Euler(0, 0, angle);
	}
	public void PowerBarFill(float f) {
		if (Mathf.Abs(powerBarFillF - f) < 0.01f) return;
		
		powerBarFillF = f;
		powerBarFilled.localScale = new Vector3(1, f, 1);
		powerBarFilledRenderer.material.mainTextureScale = new Vector2(1, f);
		
	}
	public void PowerBarFade(float a) {
		var c = powerBarEmptydRenderer.material.color;
		c.a = a;
		powerBarEmptydRenderer.material.color = c;
	}
	
	public void SetStarPos(Vector3 p) {
		starPos = p;
	}
	
	/// <summary>
	/// Position before this frame's movement, passed to zone wall collision as the previous point.
	/// </summary>
	Vector2 prevPos;
	
	public void Throw(Vector3 dir, float ang, float sc) {
		didCollideWithWallSinceThrow = false;
		force = dir;
		angForce = ang;
		
		scaleTo = sc;
		// Vector3.Angle is unsigned, so the sign comes from the cross product's z, which equals
		// -dir.x: a throw toward (-1, 1) faces +45 degrees, and one toward (1, 1) faces -45.
		var ccw = Vector3.Cross(Vector3.up, dir).z > 0 ? 1 : -1;
		transform.rotation = Quaternion.Euler(0, 0, ccw * Vector3.Angle(Vector3.up, dir));
		
		psTrail.Play(true);
	}
	
	public void InitSkin() {
		int ballIndex = BallManager.instance.GetCurrentBallIndex(); 
		// Index -2 rebuilds the visuals even when the index is unchanged.
		if (lastSkinUsed != ballIndex || ballIndex == -2) {
			if (visuals != null) {
				Destroy(visuals.gameObject);
			}
			
			if (psTrail != null) {
				Destroy(psTrail.gameObject);
			}
		
			
			var ball = BallManager.instance.GetCurrentBall();
			var ballObject = ball.visual;
			
		
			visuals = Instantiate(ballObject);
			visuals.transform.parent = transform;
			visuals.transform.localPosition = ballObject.transform.localPosition;
			visuals.transform.localRotation = ballObject.transform.localRotation;
			visuals.transform.localScale = ballObject.transform.localScale;
			
			var psTrailObject = ball.trail;
			
			psTrail = Instantiate(psTrailObject);
			psTrail.transform.parent = transform;
			psTrail.transform.localPosition = psTrailObject.transform.localPosition;
			psTrail.transform.localRotation = psTrailObject.transform.localRotation;
			psTrail.transform.localScale = psTrailObject.transform.localScale;
			
			lastSkinUsed = BallManager.instance.GetCurrentBallIndex();
		}
		
		
	}
	
	public void Live() {
		visuals.SetActive(true);
		psDie.Stop(true);
		scaleTo = scale = 1.3f;
		tr.localScale = new Vector3(scale, scale, scale);
		SCALE_SPEED = 3;
	}
	
	public void Die() {
		PowerBarShow(false);
		scaleTo = 0;
		SCALE_SPEED = 10;
		
		StartCoroutine(PlayDieFXDelayed());
	}
	
	/// <summary>
	/// Lets the ball shrink toward zero for 0.35 s before the death particles play.
	/// </summary>
	IEnumerator PlayDieFXDelayed() {
		yield return new WaitForSeconds(0.35f);
		psDie.Play(true);
	}
	
	void Update () {
		if (psTrail.isPlaying) {
			psTrail.transform.localPosition = psTrailPos;
			// The trail stops once the speed falls below 200.
			if (force.magnitude < 200) {
				psTrail.Stop(true);
			}
		}
		
		// bounce from wall
		p = tr.position;
		
		// The 17.5 times scale margin keeps the ball's edge off the wall. The force.x sign test
		// flips only when heading into the wall, so a ball still inside the margin after the flip
		// is not bounced back.
		if (p.x < GUI_Ingame.Instance.GetWallEdgePosLeft() + 17.5f*scale && force.x < 0) {
			force.x *= -1;
			didCollideWithWallSinceThrow = true;
			
			var ccw = Vector3.Cross(Vector3.up, force).z > 0 ? 1 : -1;
			transform.rotation = Quaternion.Euler(0, 0, ccw * Vector3.Angle(Vector3.up, force));
			
			psWallHitLeft.transform.position = p + Vector3.left*17.5f;
			psWallHitLeft.Play(true);
			
			
			Gamelogic.Instance.MissionSystem.WallHit();
			SoundManager.Instance.Play(SoundManager.eSfx.WallHit);
		}
		
		// The right wall is the left edge negated, so the walls sit symmetric around x = 0.
		if (p.x > -(GUI_Ingame.Instance.GetWallEdgePosLeft() + 17.5f*scale) && force.x > 0) {
			force.x *= -1;
			didCollideWithWallSinceThrow = true;
			
			var ccw = Vector3.Cross(Vector3.up, force).z > 0 ? 1 : -1;
			transform.rotation = Quaternion.Euler(0, 0, ccw * Vector3.Angle(Vector3.up, force));
			
			psWallHitRight.transform.position = p + Vector3.right*17.5f;
			psWallHitRight.Play(true);
			
			
			Gamelogic.Instance.MissionSystem.WallHit();
			SoundManager.Instance.Play(SoundManager.eSfx.WallHit);
		}
		
		// bounce from zone
		foreach (var zone in Gamelogic.Instance.gameMode.zones) if (zone.wall != null && zone.wall.gameObject.activeInHierarchy) {
			// Works on 2D copies. On a collision the corrected position and force are written
			// back, which drops any z component of the force. p is refreshed so the movement below
			// starts from the corrected spot.
			Vector2 tempForce = force;
				
			Vector2 tempPos = transform.position;
			
			
			if (zone.wall.ComputeCollision(ref tempPos, prevPos, transform.localScale.x, ref tempForce)) {
				transform.position = tempPos;
				p = transform.position;
				force = tempForce;
			}
		}
		
		// turn & force influence
		if (!IsStopped()) {
			
			var d = starPos - p;
			var dMag = d.magnitude;
			
			// Within 1000 units the star pulls harder the nearer it is, and the blend grows with
			// speed. At distance 400 the pull adds 42 toward the star; at speed 600 and 60 fps the
			// force moves a tenth of the way to that target.
			if (dMag < 1000) {
				force = Vector3.Lerp(force, force + d.normalized * (1000 - dMag) * 0.07f, Time.deltaTime * force.magnitude * 0.01f);
				
				var ccw = Vector3.Cross(Vector3.up, force).z > 0 ? 1 : -1;
				transform.rotation = Quaternion.Euler(0, 0, ccw * Vector3.Angle(Vector3.up, force));
			}
		}
		
		
		// Recorded before moving so next frame's collision sees the segment just travelled.
		// Friction below keeps about 96% of the force per frame at 60 fps (1 - 2.5/60).
		prevPos = tr.position;
		
		// friction
		force = Vector3.Lerp(force, Vector3.zero, Time.deltaTime * 2.5f);
		
		// moving
		p += force * Time.deltaTime;
		
		// update pos
		tr.position = p;
		
		// Eases exponentially toward scaleTo; SCALE_SPEED is 3 after Live and 10 while dying.
		scale = Mathf.Lerp(scale, scaleTo, Time.deltaTime * SCALE_SPEED);
		tr.localScale = new Vector3(scale, scale, scale);
		
		// The visual spins at as many degrees per second as the current speed.
		visuals.transform.Rotate(Vector3.forward * force.magnitude * Time.deltaTime);
	}
	
	public bool IsStopped() {
		// Below 10 the ball counts as stopped, and Update skips the star pull.
		return force.magnitude < 10;
	}
}

using UnityEngine;

/// <summary>
/// A bar lying across its zone along the zone's x axis (a child of the zone; its localScale x is
/// its length, y its thickness, in zone units) that slides side to side inside the zone's hit
/// radius. The ball bounces off it on its way to the zone; the wall goes once the ball has landed there.
/// </summary>
public class Wall : MonoBehaviour {
	// The zone's hit radius in its own units, as GameMode counts a landing (90 * zone scale).
	const float ZONE_RADIUS = 90f;

	float speed;
	float phase;

	/// <summary>
	/// Shows the wall; speed is sweeps per second from one side to the other.
	/// </summary>
	public void Init(float speed) {
		this.speed = speed;
		phase = Random.value * 2f;
		gameObject.SetActive(true);
		Slide();
	}

	void Update() {
		// The wall stands in the way of a ball coming to its zone, never of one leaving it: once the
		// ball has come to rest on the zone, the wall is gone.
		Player ball = SkinManager.Instance.currentSkin.player;
		Transform zone = transform.parent;
		if (ball.IsStopped() && Util.GetDistance2D(ball.transform.position, zone.position) < ZONE_RADIUS * zone.localScale.x) {
			gameObject.SetActive(false);
			return;
		}
		phase += Time.deltaTime * speed;
		Slide();
	}

	void Slide() {
		float range = Mathf.Max(0f, ZONE_RADIUS - transform.localScale.x * 0.5f);
		Vector3 p = transform.localPosition;
		p.x = range * Mathf.Sin(phase * Mathf.PI);
		transform.localPosition = p;
	}

	/// <summary>
	/// When the ball's last step (prevPos to pos, ball radius 17.5 * scale) went into the wall from
	/// one side, puts the ball back on that side, mirrored off the wall, turns the force's part
	/// across the wall around and returns true. Otherwise changes nothing and returns false.
	/// </summary>
	public bool ComputeCollision(ref Vector2 pos, Vector2 prevPos, float scale, ref Vector2 force) {
		Vector3 c = transform.position;
		Vector3 u = transform.right;
		Vector3 size = transform.lossyScale;
		float nx = -u.y;
		float ny = u.x;
		float reach = Mathf.Abs(size.y) * 0.5f + 17.5f * scale;

		// Signed distances of the ball's centre from the wall's middle line, before and after.
		float dPrev = (prevPos.x - c.x) * nx + (prevPos.y - c.y) * ny;
		float dNow = (pos.x - c.x) * nx + (pos.y - c.y) * ny;
		float side = dPrev < 0 ? -1f : 1f;
		if (side * dPrev < reach || side * dNow >= reach) return false;

		// Where the ball first touched the wall's side, measured along the wall.
		float k = (side * dPrev - reach) / (side * dPrev - side * dNow);
		float hx = prevPos.x + (pos.x - prevPos.x) * k - c.x;
		float hy = prevPos.y + (pos.y - prevPos.y) * k - c.y;
		if (Mathf.Abs(hx * u.x + hy * u.y) > Mathf.Abs(size.x) * 0.5f + 17.5f * scale) return false;

		float back = 2f * (reach - side * dNow) * side;
		pos.x += nx * back;
		pos.y += ny * back;
		float fn = force.x * nx + force.y * ny;
		if (fn * side < 0) {
			force.x -= 2f * fn * nx;
			force.y -= 2f * fn * ny;
		}
		return true;
	}
}

using System;
using UnityEngine;

/// <summary>
/// Easing and distance helpers. The eases take value from 0 to 1 and clamp it, so a last step a
/// little past 1 lands exactly on the end.
/// </summary>
public static class Util {
	/// <summary>
	/// Springy ease: shoots past the end, swings back a little and settles on it at 1.
	/// </summary>
	public static float Berp(float start, float end, float value) {
		float t = Mathf.Clamp01(value);
		float s = 1f - (1f - t) * (1f - t) * (float)Math.Cos(t * Math.PI * 2.5);
		return start + (end - start) * s;
	}

	/// <summary>
	/// Ease in and out: Lerp by the smoothstep 3t^2 - 2t^3.
	/// </summary>
	public static float Hermite(float start, float end, float value) {
		float t = Mathf.Clamp01(value);
		return Mathf.Lerp(start, end, t * t * (3f - 2f * t));
	}

	/// <summary>
	/// Cubic Hermite spline from p0 leaving with tangent m0 to p1 arriving with tangent m1.
	/// </summary>
	public static Vector3 Hermite(Vector3 p0, Vector3 m0, Vector3 p1, Vector3 m1, float value) {
		float t = Mathf.Clamp01(value);
		float t2 = t * t;
		float t3 = t2 * t;
		return p0 * (2f * t3 - 3f * t2 + 1f) + m0 * (t3 - 2f * t2 + t) + p1 * (3f * t2 - 2f * t3) + m1 * (t3 - t2);
	}

	/// <summary>
	/// Distance in the x-y plane; z is left out.
	/// </summary>
	public static float GetDistance2D(Vector3 a, Vector3 b) {
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		return (float)Math.Sqrt(dx * dx + dy * dy);
	}
}

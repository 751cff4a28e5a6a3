// Stand-in for the Mathfx helper script: unclamped linear interpolation.
public static class Mathfx {
	public static float Lerp(float from, float to, float value) {
		return from + (to - from) * value;
	}
}

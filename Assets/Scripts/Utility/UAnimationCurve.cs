using UnityEngine;

/// <summary>
/// Extension helpers for Unity AnimationCurve.
/// </summary>
public static class UAnimationCurve
{
	/// <summary>
	/// The time of the curve's last key.
	/// </summary>
	public static float lastTime(this AnimationCurve curve)
	{
		// An empty curve has no keys, so this gives 0 rather than indexing at -1.
		return curve.length > 0 ? curve[curve.length - 1].time : 0f;
	}
}

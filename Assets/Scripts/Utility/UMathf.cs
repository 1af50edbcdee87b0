using UnityEngine;

public static class UMathf
{
	/// <summary>
	/// Whether the two are within a thousandth of each other.
	/// </summary>
	public static bool Approx(float a, float b)
	{
		// The tolerance is absolute, not relative: 1000.0 and 1000.0005 count as equal, and so do
		// 0.0001 and 0.0009.
		return Mathf.Abs(a - b) < 1e-3f;
	}
}

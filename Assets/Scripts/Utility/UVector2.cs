using UnityEngine;

public static class UVector2
{
	/// <summary>
	/// The direction as a heading 0..7, clockwise from north: (0,1) 0, (1,0) 2, (0,-1) 4, (-1,0) 6.
	/// </summary>
	public static int GetHeading(this Vector2 direction)
	{
		// Atan2(x, y) with the arguments swapped measures clockwise from +y. For example, (1,1)
		// gives 45°, which is heading 1. The zero vector gives 0°, so it reads as north.
		float degrees = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
		// The +8 wraps negative angles: (-1,0) gives -90°, then -2, then heading 6.
		return (Mathf.RoundToInt(degrees / 45f) + 8) % 8;
	}
}

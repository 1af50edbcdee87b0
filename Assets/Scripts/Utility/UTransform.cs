using UnityEngine;

public static class UTransform
{
	public static Vector2 GetPosition2D(this Transform transform)
	{
		// Uses world position and drops z.
		return new Vector2(transform.position.x, transform.position.y);
	}

	/// <summary>
	/// Moves to the point in x and y; z stays.
	/// </summary>
	public static void SetPosition2D(this Transform transform, Vector2 position)
	{
		// Writes world position, so a parented transform's local position changes to match.
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}
}

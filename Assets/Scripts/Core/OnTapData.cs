using UnityEngine;

/// <summary>
/// What TouchManager sends with OnTouchStart / OnTouchEnd: where the tap fell in the world.
/// </summary>
public class OnTapData
{
	/// <summary>
	/// TouchManager always sets z to 0.
	/// </summary>
	public Vector3 worldPosition;
}

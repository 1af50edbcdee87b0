using UnityEngine;

/// <summary>
/// Extension helpers for Unity components.
/// </summary>
public static class UComponent
{
	/// <summary>
	/// The SpriteRenderer on the object or below it.
	/// </summary>
	public static SpriteRenderer GetSpriteRenderer(this Component component)
	{
		// GetComponentInChildren checks this object before its children and gives null when none
		// is found.
		return component.GetComponentInChildren<SpriteRenderer>();
	}
}

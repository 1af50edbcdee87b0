using UnityEngine;

/// <summary>
/// Shows or hides a sprite.
/// </summary>
public class SpriteStateHandler : StateHandler
{
	protected override bool IsOn()
	{
		// Needs a SpriteRenderer on the same object.
		return GetComponent<SpriteRenderer>().enabled;
	}

	protected override void Apply(bool state)
	{
		GetComponent<SpriteRenderer>().enabled = state;
	}
}

using UnityEngine;

/// <summary>
/// The sky behind a level (the object named "Sky"): its colour.
/// </summary>
public class SkySettings : MonoBehaviour
{
	/// <summary>
	/// The whole colour is replaced, alpha included.
	/// </summary>
	public void ChangeSky(Color colour)
	{
		GetComponent<SpriteRenderer>().color = colour;
	}
}

using UnityEngine;

/// <summary>
/// Shows or hides a mesh (a Spine skeleton's).
/// </summary>
public class MeshStateHandler : StateHandler
{
	protected override bool IsOn()
	{
		return GetComponent<Renderer>().enabled;
	}

	protected override void Apply(bool state)
	{
		GetComponent<Renderer>().enabled = state;
	}
}

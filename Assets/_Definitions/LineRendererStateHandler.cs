using UnityEngine;

/// <summary>
/// Shows or hides a line.
/// </summary>
public class LineRendererStateHandler : StateHandler
{
	protected override bool IsOn()
	{
		return GetComponent<LineRenderer>().enabled;
	}

	protected override void Apply(bool state)
	{
		GetComponent<LineRenderer>().enabled = state;
	}
}

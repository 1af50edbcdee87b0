using UnityEngine;

/// <summary>
/// Starts or stops a particle system.
/// </summary>
public class ParticleStateHandler : StateHandler
{
	protected override bool IsOn()
	{
		return GetComponent<ParticleSystem>().isPlaying;
	}

	protected override void Apply(bool state)
	{
		if (state)
		{
			GetComponent<ParticleSystem>().Play();
		}
		else
		{
			GetComponent<ParticleSystem>().Stop();
		}
	}
}

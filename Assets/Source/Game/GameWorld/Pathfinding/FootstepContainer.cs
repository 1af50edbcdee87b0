using UnityEngine;

/// <summary>
/// Footstep container.
/// 
/// This component controls playing a footstep at the correct time by another SoundSource
/// triggering it after a set point in an animation dispatches a notifier and is called by our
/// footstep manager.
/// </summary>
public class FootstepContainer : MonoBehaviour
{
	/// <summary>
	/// The sound source!
	/// </summary>
	public SoundSource footstepSource;

	/// <summary>
	/// reference to the foot transform which is a no-renderer-child transform that tracks the foot position.
	/// </summary>
	Transform footTransform;

	/// <summary>
	/// Local reference to the instantiated clone of the footstep sound source,
	/// encapsulated by this class.
	/// </summary>
	SoundSource source;

	/// <summary>
	/// Find the foot collider.
	/// </summary>
	void Awake()
	{
		// Transform.Find searches only direct children, so "FootCollider" must be a sibling of
		// this object. This object also needs a parent.
		footTransform = transform.parent.Find("FootCollider");
		//isntantiate local copy of the footstep sound source
		source = Instantiate(footstepSource);
	}

	/// <summary>
	/// move the footstep source to this exact location,
	/// and play one shot sound at this position.
	/// </summary>
	public void PlayFootstep()
	{
		// Each container owns its own clone, so footsteps from different containers never move one
		// shared source.
		source.transform.position = footTransform.position;
		source.PlaySound();
	}
}

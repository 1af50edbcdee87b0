/*
 * Plays the footstep sound source each time the child Spine skeleton fires an event named
 * footstep.
 */
using UnityEngine;

public class SpineEventFootstep : MonoBehaviour 
{
	private Spine.Unity.SkeletonAnimation skelAnim;

	// Sound
	public SoundSource footstepSource;

	// Foot
	private Transform footTransform;

	// Event
	private SoundSource source;
	private string eventname = "footstep";

	void Start () 
	{
		skelAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		// OnSkelRebuild attaches OnEvent to the state present after a rebuild; the direct
		// subscription below covers a state that already exists at Start.
		skelAnim.OnAnimationRebuild += OnSkelRebuild;

		if(skelAnim.state != null)
			{
				skelAnim.state.Event += OnEvent;
			}
	}

	void Awake()
	{
		footTransform = transform.FindChild("FootCollider");
	}

	public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if(e.Data.name == eventname)
		{
            // Stopping first restarts the sound on each step instead of letting the previous one
            // run on.
            footstepSource.Stop();
            footstepSource.PlaySound();
        }
	}

	void OnSkelRebuild(Spine.Unity.SkeletonRenderer skeletonRenderer) 
	{
		skelAnim.state.Event += OnEvent;
	}
}

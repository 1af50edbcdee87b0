/*
 * Maps Spine event names to sound sources set in the Inspector, and plays the matching sources
 * when skelAnim fires an event.
 */
using UnityEngine;
using System;

public class SpineEventPlaySound : MonoBehaviour 
{
    /// <summary>
    /// One pair of event name and sound. Several pairs may share a name, and each of them plays.
    /// </summary>
    [Serializable]
    public class SpineEvent
    {
        public string eventName;
        public SoundSource soundSource;
    }

    public Spine.Unity.SkeletonAnimation skelAnim;
    
    public SpineEvent[] SoundEvents;

    void Start()
    {
        // skelAnim is assigned in the Inspector. The rebuild handler reattaches OnEvent to the
        // state present after a rebuild.
        skelAnim.OnAnimationRebuild += OnSkelRebuild;

        if (skelAnim.state != null)
        {
            skelAnim.state.Event += OnEvent;
        }
    }
	
	public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
	    foreach(SpineEvent se in SoundEvents)
        {
            // An entry without a source takes this object's SoundSource and keeps it, so the
            // lookup happens once per entry.
            if(se.soundSource == null)
            {
                se.soundSource = transform.GetComponent<SoundSource>();
            }

            if (e.Data.name == se.eventName)
            {
                se.soundSource.Stop();
                se.soundSource.PlaySound();
            }
        }
	}

    void OnSkelRebuild(Spine.Unity.SkeletonRenderer skeletonRenderer)
    {
        skelAnim.state.Event += OnEvent;
    }
}

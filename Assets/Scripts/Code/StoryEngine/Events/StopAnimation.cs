/*
 * Story event that stops one sprite animator and ends in the same call. Fast-forward stops it too.
 */
using UnityEngine;

public class StopAnimationStoryEvent : StoryEvent
{
    public SpriteAnimator animator;

	public override string description
	{
        get
        {
            return animator.name;
        }
    }

	public override void OnEventEnter()
	{
		animator.Stop();
		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward () {
        OnEventEnter();
    }
}

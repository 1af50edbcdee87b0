/*
 * Listens to a Spine skeleton's animation events from entry onward and ends the event when an
 * event whose data name equals trigger fires.
 */
using UnityEngine;
using Spine;

public class OnSpineEventStoryEvent : StoryEvent
{
	public Spine.Unity.SkeletonAnimation skelAnim;
	public string trigger;
	public bool oneTimeUse;

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override string description
	{
		get
		{
			return "Listen to " + skelAnim.name + " for '" + trigger + "'";
		}
	}

	public override void OnEventEnter ()
    {
		skelAnim.state.Event += OnEvent;
	}

	public override void OnEventUpdate ()
	{
			
	}

    public override void OnFastForward()
    {
		manager.EndCurrentEvent(this);
    }

	public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.Data.name == trigger)
		{
			if (oneTimeUse)
			{
				// Only oneTimeUse detaches the handler; otherwise each entry adds another
				// subscription, and later matching events keep calling EndCurrentEvent.
				skelAnim.state.Event -= OnEvent;
			}
			manager.EndCurrentEvent(this);
		}
	}
}

/*
 * Ends when a ProximityTrigger has fired, polling its Triggered flag on each update.
 */
using UnityEngine;
using JalviVo;

public class ProximityConditionStoryEvent : StoryEvent
{
	public ProximityTrigger proximityInteraction;


	public override string description
	{
		get
		{
			return proximityInteraction.name;
		}
	}

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

    public override void OnEventEnter()
    {

    }

	public override void OnRewind ()
	{
		
	}

    public override void OnEventUpdate()
    {
        if (proximityInteraction.Triggered)
        {
			manager.EndCurrentEvent(this);
        }
        // The flag is cleared on every update, so only a trigger raised since the last poll
        // counts.
        proximityInteraction.Triggered = false;
    }
   
    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

}

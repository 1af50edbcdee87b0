/*
 * Exit condition polled each update that ends once the proximity trigger reports it was exited.
 * OnRewind is overridden to do nothing, and fast-forward ends directly.
 */
using UnityEngine;

public class ExitProximityConditionStoryEvent : StoryEvent {

	public ProximityTrigger proximityInteraction;

    public override string description
    {
        get
        {
            return proximityInteraction.name;
        }
    }

    public override bool hasExitCondition {
		get {
			return true;
		}
	}

	public override void OnEventEnter()
	{
		
	}
	
	public override void OnRewind()
	{
		
	}

	public override void OnEventUpdate ()
	{
		if(proximityInteraction.TriggerExited){
			manager.EndCurrentEvent(this);
		}	
	}

	public override void OnFastForward()
	{
		manager.EndCurrentEvent(this);
	}
}

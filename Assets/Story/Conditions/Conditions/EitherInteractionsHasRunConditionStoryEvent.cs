/*
 * Exit condition that ends when any one of the listed interactions reports done. Handlers are
 * attached to each interaction in OnStart, not on entry. Fast-forward ends the event without
 * waiting.
 */
using UnityEngine;

public class EitherInteractionsHasRunConditionStoryEvent : StoryEvent {

	public float checkFrequency = 0.5f;
	public Interaction[] interactions;

	public override string description {
		get {
			return interactions.Length.ToString();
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
	
	public override void OnFastForward()
	{
        manager.EndCurrentEvent (this);
	}
	
	public override void OnStart(StoryEventManager manager){
		foreach (Interaction i in interactions){
            i.onDoneEvent += InteractionRan;
		}
		
		base.OnStart (manager);
	}
	
	private void InteractionRan()
	{
		manager.EndCurrentEvent (this);
	}
}

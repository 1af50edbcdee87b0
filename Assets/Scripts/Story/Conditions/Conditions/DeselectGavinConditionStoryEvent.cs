/*
 * Waits, as an exit condition, until the Gavin character's selection interaction reports a
 * deselect. The handler is attached in OnStart rather than on entry. Fast-forward ends the event
 * without waiting.
 */
using UnityEngine;

public class DeselectGavinConditionStoryEvent : StoryEvent {

	SelectGavinInteraction GavinInteraction;
	public override string description {
		get {
			return "Deselect Gavin";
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
		GavinInteraction = CharacterManager.instance.GetCharacter("Gavin").GetComponentInChildren<SelectGavinInteraction>();
        GavinInteraction.deselectedGavin += InteractionRan;

		base.OnStart (manager);
	}
	
	private void InteractionRan()
	{
		manager.EndCurrentEvent (this);
	}
}

/*
 * Story event that flips the catalyst, which also re-checks recipes, then ends; fast-forward does
 * the same.
 */
using UnityEngine;

public class ToggleCatalyst : StoryEvent {

	public PotionManager mainPotionManager;
	public override string description {get{return "Toggled Catalyst";}}

	public override void OnEventEnter()
	{
		mainPotionManager.ToggleCatalystPart ();
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter ();
	}
}

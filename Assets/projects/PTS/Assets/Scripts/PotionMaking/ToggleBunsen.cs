/*
 * Story event that flips the heat of one burner through the potion manager and ends at once;
 * fast-forward repeats the flip.
 */
using UnityEngine;

public class ToggleBunsen : StoryEvent {

	public PotionManager mainPotionManager;
	public EPotionColour potionColour;
	public override string description {get{return potionColour.ToString() + " Toggled";}}

	public override void OnEventEnter()
	{
		mainPotionManager.ToggleBunsenPart (potionColour);
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter ();
	}
}

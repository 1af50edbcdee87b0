/*
 * Story event that adds one unit of its colour through the potion manager and ends at once.
 */
using UnityEngine;

public class AddPotionIngredient : StoryEvent {

	public PotionManager mainPotionManager;
	public EPotionColour potionColour;
	public override string description {get{return potionColour.ToString();}}

	public override void OnEventEnter()
	{
		mainPotionManager.AddPotionPart (potionColour);
		manager.EndCurrentEvent(this);
	}

	/// <summary>
	/// Fast-forward performs the same add, so skipped events still change the potion.
	/// </summary>
	public override void OnFastForward()
	{
		OnEventEnter ();
	}
}

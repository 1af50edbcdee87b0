/*
 * Story event that waits, checking every update, until the burner of the chosen colour reaches the
 * wanted heat state, then ends.
 */
using UnityEngine;

public class PotionBurnerCondition : StoryEvent {

	public PotionManager mainPotionManager;
	public EPotionColour potionColour;
	public bool checkTrue;

	public override bool hasExitCondition { get { return true; }}
	public override string description {get{return "PotionBurnerCondition " + potionColour.ToString() + " is " + checkTrue.ToString();}}

	public override void OnEventEnter()
	{
	}

	public override void OnEventUpdate()
	{
		if(checkTrue == mainPotionManager.GetBunsenHeatState(potionColour))
			manager.EndCurrentEvent(this);
	}

	/// <summary>
	/// Fast-forward ends the wait without checking the burner.
	/// </summary>
	public override void OnFastForward()
	{
		manager.EndCurrentEvent(this);
	}
}

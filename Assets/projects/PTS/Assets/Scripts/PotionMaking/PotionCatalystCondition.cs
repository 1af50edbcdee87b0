/*
 * Story event that stays active, polling each update, until the manager's catalyst flag equals
 * checkTrue.
 */
using UnityEngine;

public class PotionCatalystCondition : StoryEvent {

	public PotionManager mainPotionManager;
	public bool checkTrue;

	public override bool hasExitCondition { get { return true; }}
	public override string description {get{return "PotionCatalystCondition is " + checkTrue.ToString();}}

	public override void OnEventEnter()
	{
	}

	public override void OnEventUpdate()
	{
		if(checkTrue == mainPotionManager.toggleCatalyst)
			manager.EndCurrentEvent(this);
	}

	/// <summary>
	/// Fast-forward ends immediately without checking the flag.
	/// </summary>
	public override void OnFastForward()
	{
		manager.EndCurrentEvent(this);
	}
}

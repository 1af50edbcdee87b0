/*
 * Tells a carry point manager either to lift from the chosen carry group or to put the carried
 * thing down at the named pair, then ends at once. Fast-forward makes the same call.
 */
using UnityEngine;

public class SetCarryManagerStateStoryEvent : StoryEvent {

	public CarryPointManager carryPointManager;
	public string CarryGroup;
	public bool carrying;
	public string pairName;

	public override string description {
		get {
			return carrying?"carrying":"putting down";
		}
	}

	public override void OnEventEnter()
	{
		if (carrying){
			carryPointManager.setCurrentGroup(CarryGroup);
			carryPointManager.liftThing();
		}
		if(!carrying){
			carryPointManager.placeThing(pairName);
		}
		manager.EndCurrentEvent (this);
	}

	public override void OnFastForward()
	{
		OnEventEnter();
	}

}

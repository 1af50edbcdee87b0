/*
 * Ends the event when the inventory GUI reports an item selection, through a handler attached in
 * OnStart. Skipping the event does nothing.
 */
using UnityEngine;
using JalviVo;

public class InventorySelectItemConditionEvent : StoryEvent
{
	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override void OnStart(StoryEventManager manager)
	{
		base.OnStart(manager);

		InventoryGUI.instance.onItemSelected += OnItemSelected;
	}

	public override void OnEventEnter ()
	{

	}

	public override void OnFastForward()
	{

	}

	void OnItemSelected()
	{
		manager.EndCurrentEvent(this);
	}
}

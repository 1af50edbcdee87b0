/*
 * Waits for the inventory window to open or close, as chosen by interactionType. A handler
 * attached once in OnStart sets a flag, and the first update after entry that sees the flag ends
 * the event.
 */
using UnityEngine;

public class InventoryInteractionConditionStoryEvent : StoryEvent
{
	public enum InteractionType
	{
		Open,
		Close
	}
	public InteractionType interactionType;

	public override string description
	{
		get
		{
			return interactionType.ToString();
		}
	}

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	private bool triggered;

	public override void OnEventUpdate ()
	{
		if (triggered)
		{
			manager.EndCurrentEvent(this);
		}
	}

	public override void OnStart(StoryEventManager manager)
	{
		if (interactionType == InteractionType.Open)
		{
			InventoryGUI.instance.onInventoryOpen += OnInventoryInteraction;
		}
		else
		{
			InventoryGUI.instance.onInventoryClose += OnInventoryInteraction;
		}
		base.OnStart(manager);
	}

	public override void OnEventEnter ()
	{
		// Clearing the flag on entry discards any open or close that happened before this event
		// became current.
		triggered = false;
    }

    public override void OnFastForward()
    {
		manager.EndCurrentEvent(this);
    }

	void OnInventoryInteraction()
	{
		triggered = true;
	}
}

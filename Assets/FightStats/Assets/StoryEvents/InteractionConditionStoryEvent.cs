/*
 * Subscribes to the Interaction's done event when the manager starts, and ends the current event
 * whenever that interaction reports it has run.
 */
using UnityEngine;
using JalviVo;

// Waits until the specified interaction has run
public class InteractionConditionStoryEvent : StoryEvent
{
	public Interaction interaction;

	public override string description
	{
		get
		{
			return interaction.name;
		}
	}

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override void OnEventEnter ()
	{

    }

    public override void OnFastForward()
    {
		manager.EndCurrentEvent(this);
    }

	public override void OnStart(StoryEventManager manager)
	{
		// The handler is attached in OnStart rather than on entry, and this class never detaches
		// it.
		interaction.onDoneEvent += InteractionRan;
		base.OnStart(manager);
	}

	void InteractionRan()
	{
		manager.EndCurrentEvent(this);
	}
}

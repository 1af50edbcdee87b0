using UnityEngine;

//A story event used to finish when all the interactions in a scene have eben highlighted
public class AllInteractionsHighlightedStoryEvent : StoryEvent
{
	/// <summary>
	/// True because this event does not end on entry. Only OnAllHighlightsShown or fast-forward
	/// ends it.
	/// </summary>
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
		HighlightManager.instance.onAllHighlightsShown += OnAllHighlightsShown;
	}

	//no-op
	public override void OnEventEnter ()
	{
	}

	//ends the event once all highlights have been shown
	void OnAllHighlightsShown()
	{
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward ()
	{
		// Skipping ends the event at once without waiting for highlights.
		OnAllHighlightsShown();
	}
}

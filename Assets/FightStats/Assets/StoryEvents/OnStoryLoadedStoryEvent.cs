/*
 * Passes only when it is the manager's first event after a load, and only once. Fast-forwarding
 * also marks it done.
 */
using UnityEngine;

public class OnStoryLoadedStoryEvent : StoryEvent
{
	private bool doneFirstLoad;
	public override void OnEventEnter ()
	{
		if (!doneFirstLoad)
		{
			if (manager.firstEventAfterLoad == this)
			{
				doneFirstLoad = true;
				manager.EndCurrentEvent(this);
			}
		}
	}

	public override void OnFastForward ()
	{
		doneFirstLoad = true;
		manager.EndCurrentEvent(this);
	}
}

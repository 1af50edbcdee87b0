/*
 * Applies an ActiveChange's TurnOn and ends at once. Fast-forward runs the same path, so the
 * change is still applied when the event is skipped.
 */
using UnityEngine;

public class ChangeActiveStoryEvent : StoryEvent
{
	public ActiveChange activeChanger;

    public override string description
	{
		get
		{
			return activeChanger.name;
		}
	}

	public override void OnEventEnter ()
	{
		activeChanger.TurnOn();
		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward()
    {
		OnEventEnter();
     }
}

/*
 * Waits for a click reported by an OnClickContinueStoryChain listener. It subscribes once in
 * OnStart and ends the event from the click handler or on fast-forward.
 */
using UnityEngine;
using JalviVo;

public class OnModularClickConditionStoryEvent : StoryEvent
{
	public OnClickContinueStoryChain clickListener;

	public override string description
	{
		get
		{
			return clickListener.name;
		}
	}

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
		clickListener.onClick += OnClicked;
	}

	void OnClicked()
	{
		manager.EndCurrentEvent(this);
	}

	public override void OnEventEnter ()
	{

	}

    public override void OnFastForward()
    {
		manager.EndCurrentEvent(this);
    }
}

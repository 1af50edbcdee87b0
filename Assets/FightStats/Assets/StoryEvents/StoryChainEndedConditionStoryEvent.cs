/*
 * Waits until another StoryEventManager reports finished, polling it each update. Entry does
 * nothing, so the earliest possible end is the first update.
 */
using UnityEngine;

public class StoryChainEndedConditionStoryEvent : StoryEvent
{
	public StoryEventManager storyChain;

	public override string description
	{
		get
		{
			return storyChain.name.ToString();
		}
	}

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override void OnEventUpdate ()
	{
		if (storyChain.finished)
		{
			manager.EndCurrentEvent(this);
		}
	}

	public override void OnEventEnter ()
	{

	}

    public override void OnFastForward()
    {
		manager.EndCurrentEvent(this);
    }
}

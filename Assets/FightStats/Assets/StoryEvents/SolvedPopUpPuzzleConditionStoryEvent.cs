/*
 * Ends once a PopupPuzzle reports completed. It checks on entry, so an already solved puzzle
 * passes at once, and again on every update after that.
 */
using UnityEngine;
using JalviVo;

public class SolvedPopUpPuzzleConditionStoryEvent : StoryEvent
{
	public PopupPuzzle puzzle;

	public override string description
	{
		get
		{
			return puzzle.name;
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
		if (puzzle.completed)
		{
			InteractionRan();
		}
	}

	public override void OnEventUpdate ()
	{
		if (puzzle.completed)
		{
			InteractionRan();
		}
	}

    public override void OnFastForward()
    {
		manager.EndCurrentEvent(this);
    }

	void InteractionRan()
	{
		manager.EndCurrentEvent(this);
	}
}

/*
 * Story event that shows or hides a popup puzzle according to enable, then ends at once.
 */
using UnityEngine;

public class SetPopupPuzzleStoryEvent : StoryEvent
{
    public PopupPuzzle puzzle;
    public bool enable = true;

	public override string description
	{
        get
        {
            return (enable ? "enable " : "disable ") + puzzle.name;
        }
    }

	public override void OnEventEnter()
	{
        Debug.Log("setting popup");
        // The flag is set before setPuzzleVisibility is called, so that call sees the new value.
        puzzle.visible = enable;
        puzzle.setPuzzleVisibility();
		manager.EndCurrentEvent(this);
	}


    public override void OnFastForward () {
        OnEventEnter();
    }
}

/*
 * Story event that enables or disables the switchboard puzzle, sets whether telegram cables can be
 * grabbed, or does both, depending on affectors, then ends immediately.
 */
using UnityEngine;

public class SetTelegramPuzzleStateStoryEvent : StoryEvent
{
    /// <summary>
    /// Both applies state to the puzzle and cableDragState to the cables. The two flags are
    /// independent, so the puzzle can be enabled while its cables stay ungrabbable.
    /// </summary>
    public enum Affectors{
        Puzzle,
        Cable,
        Both
    }
    public SwitchboardPuzzle puzzle;
    public Affectors affectors = Affectors.Puzzle;
    public telegramCable[] cables;
    public bool cableDragState;
    public bool state = true;

	public override string description
	{
        get
        {
            return (state ? "enable " : "disable ") + puzzle.name;
        }
    }

	public override void OnEventEnter()
	{
        Debug.Log("setting switchboard");
        if(affectors == Affectors.Both || affectors == Affectors.Puzzle){
            puzzle.SetEnabled(state);
            
        }
        if(affectors == Affectors.Both || affectors == Affectors.Cable){
            // A null cables array is skipped, but each listed cable must be assigned.
            if(cables != null){
                foreach (telegramCable cable in cables){
                    cable.canBeGrabbed = cableDragState;
                }
            }
        }
		manager.EndCurrentEvent(this);
	}


    public override void OnFastForward () {
        OnEventEnter();
    }
}

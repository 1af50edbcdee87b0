/*
 * Story event that moves the switchboard's customers one step in the chosen direction, plays a
 * sound, and ends in the same call. Fast-forward runs the same steps.
 */
using UnityEngine;

public class CycleTelegramCustomersStoryEvent : StoryEvent
{
    public enum CycleType{
        up,
        down
    }
    public SwitchboardPuzzle switchboard;
    public CycleType cycleType;
    public SoundSource sound;

	public override string description
	{
        get
        {
            return "cycle customers " + cycleType;
        }
    }

    public override void OnEventUpdate(){

    }

	public override void OnEventEnter()
	{
        // Up and down are tested separately, so an enum value that is neither skips the cycle but
        // still plays the sound and ends.
        if(cycleType == CycleType.down){
            switchboard.cycleDownOneCustomer();
        }
        if(cycleType == CycleType.up){
            switchboard.cycleUpOneCustomer();
        }
        sound.PlaySound();
        
		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward () {
        OnEventEnter();
    }
}

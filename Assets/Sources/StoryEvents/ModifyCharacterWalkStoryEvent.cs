/*
 * Changes the walk animation names a MoveStateAnimator uses and ends straight away; fast-forward
 * runs the same change.
 */
using UnityEngine;

public class ModifyCharacterWalkStoryEvent : StoryEvent {

	public MoveStateAnimator Character;
	public ModifyType Modify;
	public string modifierString;
 
	public ModifyCharacterWalkStoryEvent()
    {
	
	}

	public enum ModifyType
	{
        Reset,
        Walk,
        Run,
        Carry
    }

	public override string description
	{
		
		get
		{
            // Example: Walk with modifierString "limp" on an object named Hero reads "convert Hero
            // Walk to 'limp'".
            return Modify == ModifyType.Reset ? "Reset " + Character.name + " walk" : "convert " + Character.name + " " + Modify.ToString() + " to '" + modifierString + "'";
		}
		
	}

	public override void OnEventEnter()
	{

        if (Character != null)
        {
            if (Modify == ModifyType.Reset)
            {
                Character.ResetWalkNames();
            }

            // Only Reset and Walk call into the animator here; Run and Carry end the event with no
            // change. Walk is skipped when modifierString is null.
            if (modifierString != null)
            {
                if (Modify == ModifyType.Walk)
                {
                    Character.setNewWalk(modifierString);
                }


            }

        };

        // Ends even when Character is unassigned.
        manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward()
	{
        OnEventEnter();
	}
}

/*
 * Story event that sets a character mover's speed and switches its child FootstepContainer on or
 * off to match footSteps, then ends at once. Fast-forward repeats the same steps.
 */
using UnityEngine;

public class SetCharacterMoveSpeedStoryEvent : StoryEvent
{
    public CharacterMover character;
    public int speed;
    public bool footSteps;
    private FootstepContainer footstepContainer;

    public override string description {
        get {
            return character.transform.name + " movement speed to " + speed;
        }
    }

    public override void OnEventEnter()
    {
        character.speed = speed;

        // The container is looked up again on each entry, and the character must have one in its
        // children.
        footstepContainer = character.GetComponentInChildren<FootstepContainer>();
        if(footSteps == false){
            footstepContainer.enabled = false;
        }
        if(footSteps == true){
            footstepContainer.enabled = true;
        }
        manager.EndCurrentEvent(this);
    }
    
    public override void OnFastForward () {
        OnEventEnter();
    }

}

/*
 * Stops a named character's movement when it has a mover, puts its animation into the idle state,
 * then ends the event.
 */
using UnityEngine;

public class SetCharacterToIdleStoryEvent : StoryEvent {

    public string characterName = "Gavin";

	public override string description {
		get {
			return characterName;
		}
	}

	public override void OnEventEnter()
	{
		var character = CharacterManager.instance.GetCharacter(characterName);

		if (character.mover != null){
			character.mover.StopMovement();
		}

		character.animationController.ChangeState (CharacterAnimationState.Idle);

		manager.EndCurrentEvent (this);
	}

}

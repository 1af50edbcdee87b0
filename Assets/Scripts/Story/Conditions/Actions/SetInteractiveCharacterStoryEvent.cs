/*
 * Makes the given character visible and player-controlled, optionally hiding the previous one and
 * teleporting the new one to point, then ends. Fast-forward repeats it.
 */
using UnityEngine;

public class SetInteractiveCharacterStoryEvent : StoryEvent {

	public Character character;

	public Vector2 point;

	public bool HidePreviousCharacter;
	public bool moveCharacterToPoint = true;

	public override string description {
		get {
			if (character != null){
				return character.name;
			}
			return "Not assigned";
		}
	}

	public override void OnEventEnter()
	{
		character.SetActive(true);

        CharacterManager.instance.SetInteractiveCharacter(character, HidePreviousCharacter);

		if (moveCharacterToPoint){
			character.mover.Teleport(point);
		}


		manager.EndCurrentEvent (this);
	}

	public override void OnFastForward()
	{
		OnEventEnter ();
	}
}

/*
 * Moves a named character to a destination instantly through a coroutine run on that character,
 * then sets it idle and ends the event.
 */
using UnityEngine;
using System.Collections;

public class TeleportCharacterStoryEvent : StoryEvent {

    public string characterName = "Bertram";
	public Vector2 destination;

    Character character;

	public override string description {
		get {
            return characterName + " to " + destination.ToString();
        }
    }

	public override void OnEventEnter()
	{
		character = CharacterManager.instance.GetCharacter(characterName);
        character.StartCoroutine(teleport());
	}

    public IEnumerator teleport()
    {
        // Waits for the end of the current frame, so the story event stays current until then;
        // fast-forward has the same delay.
        yield return new WaitForEndOfFrame();
        var teleportAction = new TeleportCharacterAction(character, destination);
        teleportAction.Execute();

        character.GetComponent<CharacterAnimationController>().ChangeState(CharacterAnimationState.Idle);
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
	{
		OnEventEnter();
	}
}

/*
 * Plays the talking animation while the dialogue manager shows a dialogue, and switches to idle
 * once that callback completes the action.
 */
using UnityEngine;

public class SpeakCharacterAction : CharacterAction {

	Dialogue dialogue;

	public SpeakCharacterAction(Character character, Dialogue dialogue) : base(character) {
		this.dialogue = dialogue;
		onDoneEvent += OnSpoken;
	}

	void OnSpoken() {
		character.animationController.ChangeState(CharacterAnimationState.Idle);
	}

	public override void Execute() {
		character.animationController.ChangeState(CharacterAnimationState.Talking);
		DialogueManager.instance.ShowDialogue(dialogue, character, OnDone);
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

public class SequentialCharacterAction : CharacterAction {

	List<CharacterAction> actions;
	int currentActionIndex;

	public SequentialCharacterAction (Character character, List<CharacterAction> actions) : base(character) {
		this.actions = actions;

		foreach (CharacterAction action in actions) {
			action.onDoneEvent += OnActionDone;
		}

		character.stateMachine.RunAction(actions[currentActionIndex]);
	}

	void OnActionDone () {
		currentActionIndex++;
		if (currentActionIndex < actions.Count) {
			character.stateMachine.RunAction(actions[currentActionIndex]);
		}
		else {
			OnDone();
		}
	}
}

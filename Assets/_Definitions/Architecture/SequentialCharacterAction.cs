using UnityEngine;
using System;
using System.Collections;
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
			// The state machine hears of the finished step only after this handler: run the next step once it has
			character.StartCoroutine(RunCurrentAction());
		}
		else {
			OnDone();
		}
	}

	IEnumerator RunCurrentAction () {
		yield return null;
		character.stateMachine.RunAction(actions[currentActionIndex]);
	}
}

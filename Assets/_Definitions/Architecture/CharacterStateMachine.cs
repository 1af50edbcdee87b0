using UnityEngine;

public class CharacterStateMachine : MonoBehaviour {

	CharacterAction currentAction;
	bool actionRunning;

	public bool RunAction(CharacterAction action) {
		if (actionRunning && !currentAction.Interuptable) {
			return false;
		}
		// Important that this is above setting the current action to null
		if (actionRunning) {
			currentAction.onDoneEvent -= OnActionDone; // Unhook this, else we run user code that we don't want!
			currentAction.Interupt();
		}

		actionRunning = true;
		currentAction = action;
		currentAction.onDoneEvent += OnActionDone;
		currentAction.Execute();
		return true;
	}

	public void ForceIneruptCurrentAction() {
		if (!actionRunning)
			return;

		currentAction.Interupt ();
		OnActionDone ();
	}

	public bool InteruptCurrentAction() {
		if (!actionRunning)
			return true;

		if (currentAction.Interuptable) {
			currentAction.Interupt();
			OnActionDone();
			return true;
		}
		return false;
	}

	void OnActionDone () {
		actionRunning = false;
		currentAction = null;
	}
}

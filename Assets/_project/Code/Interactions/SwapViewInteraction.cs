/*
 * Interaction that speaks one dialogue on first use and another on every later use, completing the
 * base interaction each time. When walkToBeforeInteracting is set, later uses first walk there via
 * CreateMoveAction and speak on arrival.
 */
using UnityEngine;
using JalviVo;

public class SwapViewInteraction : Interaction {

    public Dialogue firstInteractionDialogue;
    public Dialogue subsequentInteractionDialogue;

	protected override void DoInteraction() {
	    var action = new SpeakCharacterAction(hc, firstInteractionDialogue);

	    hc.stateMachine.RunAction(action);

	    base.DoInteraction();
	}

    protected override void DoInteractionAfterActivated() {
        if (!walkToBeforeInteracting) {
            var action = new SpeakCharacterAction(hc, subsequentInteractionDialogue);

            hc.stateMachine.RunAction(action);

            base.DoInteraction();
        } else {
            // No callback goes to CreateMoveAction; the arrival handler is attached to onDoneEvent
            // instead.
            var walkAction = CreateMoveAction(null);

            walkAction.onDoneEvent += ReachedInteractionAgain;

            hc.stateMachine.RunAction(walkAction);
        }
    }

    void ReachedInteractionAgain() {
        var action = new SpeakCharacterAction(hc, subsequentInteractionDialogue);

        hc.stateMachine.RunAction(action);

        base.DoInteraction();
    }
}

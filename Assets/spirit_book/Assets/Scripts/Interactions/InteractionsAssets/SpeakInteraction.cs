/*
 * Starts a speak action for the assigned dialogue on hc's state machine when the interaction
 * fires, then hands over to the base interaction handling.
 */
using UnityEngine;

public class SpeakInteraction : Interaction
{   
    public Dialogue dialogue;
    
    override protected void DoInteraction () {
        SpeakCharacterAction action = new SpeakCharacterAction(hc, dialogue);
        hc.stateMachine.RunAction(action);
        // The base step runs only after the speak action has been handed to the state machine.
        base.DoInteraction();
    }

    override protected void DoInteractionAfterActivated() {
        if (walkToBeforeInteracting) {
            MoveToPointCharacterAction moveAction = CreateMoveAction(() => DoInteraction());
        }
        else {
            DoInteraction();
        }
    }

    protected override string gizmoIconName
    {
        get { return "Icons/SpeakInteractionIcon.png"; }
    }
}

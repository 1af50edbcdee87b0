/*
 * Shows an inspect popup and completes the base interaction only when the popup reports that it
 * ended. The triggered flag is true while the popup is open and is saved, so restoring a state
 * saved with the popup open re-subscribes OnPopupEnded to the popup's end event. Later clicks
 * either repeat the inspection, walking first if configured, or play a refusal dialogue.
 */
using UnityEngine;

public class InspectInteraction : Interaction
{
	public InspectPopup inspectPopup;
    public bool RunOnSubsequentClicks;
    public Dialogue subsequentClickDenialDialogue;
    
    bool triggered;

	override protected void DoInteraction()
	{
        PointCharacterTowardsInteraction();
        triggered = true;
        inspectPopup.Activate(OnPopupEnded);
	}

    void OnPopupEnded()
    {
        triggered = false;
        base.DoInteraction();
    }

    override protected void DoInteractionAfterActivated()
    {
        if (RunOnSubsequentClicks)
        {
            if (walkToBeforeInteracting)
            {
                // CreateMoveAction runs the move itself and calls DoInteraction on arrival.
                CreateMoveAction(DoInteraction);
            }
            else
            {
                DoInteraction();
            }   
        }
        else
        {
            hc = CharacterManager.instance.interactiveCharacter;
            hc.RunDialogue(subsequentClickDenialDialogue);
        }
    }

    public override string GetSerialisedString()
    {
        return base.GetSerialisedString() + serialisationSeparator + SerialisationUtility.Serialise(triggered);
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        base.DeserialiseTokens(tokens);

        // The flag is the last token, after the seven base tokens.
        if (SerialisationUtility.DeserialiseBool(tokens[tokens.Length - 1]))
        {
            inspectPopup.OnInspectEnded += OnPopupEnded;
        }
    }
}

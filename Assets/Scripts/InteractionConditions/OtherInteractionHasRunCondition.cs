/*
 * Allows the interaction only after otherInteraction has activated; until then it plays
 * dialogueOnFailure through the interactive character and returns false.
 */
using UnityEngine;

public class OtherInteractionHasRunCondition : InteractionCondition
{
    public Interaction otherInteraction;

    public override bool OnCheckInteraction()
    {
        if (!otherInteraction.hasActivated)
        {
            CharacterManager.instance.interactiveCharacter.RunDialogue(dialogueOnFailure);
        }

        return otherInteraction.hasActivated;
    }
}

/*
 * Lets the interaction proceed only while TokenManager holds token; otherwise it plays
 * dialogueOnFailure through the interactive character and blocks the interaction.
 */
using UnityEngine;

public class HasTokenCondition : InteractionCondition
{
    public string token;

    public override bool OnCheckInteraction()
    {
        if (!TokenManager.instance.HasToken(token))
        {
            CharacterManager.instance.interactiveCharacter.RunDialogue(dialogueOnFailure);
            return false;
        }
        return true;
    }
}

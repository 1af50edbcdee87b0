/*
 * Makes the interactive character speak the configured dialogue on click.
 */
using UnityEngine;
using JalviVo;


public class OnClickRunDialogue : OnClickEventListener {

    public Dialogue dialogue;

    protected override void DoAction() {
        CharacterManager.instance.interactiveCharacter.RunDialogue(dialogue);
    }
}

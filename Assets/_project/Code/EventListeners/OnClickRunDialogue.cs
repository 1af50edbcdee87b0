using UnityEngine;
using JalviVo;


public class OnClickRunDialogue : OnClickEventListener {

    public Dialogue dialogue;

    protected override void DoAction() {
        var c = CharacterManager.instance.interactiveCharacter;

        c.RunDialogue(dialogue);
    }
}

using UnityEngine;
using jalmeTo;


public class OnClickRunDialogue : OnClickEventListener {

    public Dialogue dialogue;

    protected override void DoAction() {
        var c = CharacterManager.instance.interactiveCharacter;

        c.RunDialogue(dialogue);
    }
}

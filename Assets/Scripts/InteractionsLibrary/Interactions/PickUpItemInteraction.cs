/*
 * Makes the character speak a dialogue. When the speech action finishes, it adds the item to the
 * inventory, completes the interaction and turns the sprite state off.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteStateHandler))]
public class PickUpItemInteraction : Interaction
{
    public string itemNameLocalisationKey;

    public Dialogue dialogue;

    override protected void DoInteraction()
    {
        SpeakCharacterAction act = new SpeakCharacterAction(hc, dialogue);
        act.onDoneEvent += AfterHavingSpoken;
        hc.stateMachine.RunAction(act);
    }

    void AfterHavingSpoken()
    {
        InventoryManager.instance.AddItemByName(itemNameLocalisationKey, true);
        base.DoInteraction();
        GetComponent<SpriteStateHandler>().SetState(false);
    }
}

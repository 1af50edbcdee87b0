/*
 * Interaction that talks until the item keyed by correctItemKey is used on it. A plain tap speaks
 * interactDialogue the first time and furtherInteractDialogue afterwards; a tap with an item
 * selected goes to OnUseItem instead. The right item plays correctItemDialogue, and single-use
 * items are consumed through InventoryManager.ItemUsed.
 */
using UnityEngine;
using JalviVo;

public class UseItemInteraction : Interaction {

    public Dialogue interactDialogue;

	public Dialogue furtherInteractDialogue;

	public Dialogue dialogueAfterActivated;

	public Dialogue correctItemDialogue; // Dialogue to be run when the correct item is used

	public string correctItemKey = string.Empty;

    InventoryItem item;

	/// <summary>
	/// A selected item takes priority over dialogue, and it is deselected after the attempt whether
	/// or not it matched.
	/// </summary>
	protected override void DoInteraction (){
        if (InventoryManager.instance.selectedItem != null){
            OnUseItem(InventoryManager.instance.selectedItem);
            InventoryManager.instance.DeselectItem();
            return;
        }

        // interactedWithOnce is read before it is set, so only the very first tap gets
        // interactDialogue.
        var dialogue = interactedWithOnce ? furtherInteractDialogue : interactDialogue;

        interactedWithOnce = true;
        var action = new SpeakCharacterAction(hc, dialogue);
		hc.stateMachine.RunAction(action);
	}

	protected override void DoInteractionAfterActivated () {
		SpeakCharacterAction dialogueAction = new SpeakCharacterAction(hc, dialogueAfterActivated);
		hc.stateMachine.RunAction(dialogueAction);
	}

	private void RightItemUsed (InventoryItem item){
		this.item = item;
        InventoryManager.instance.ItemUsed(item);
		OnReachedinteraction();
	}
	
	public override bool OnUseItem (InventoryItem item){
		hc = CharacterManager.instance.interactiveCharacter;
		print ("checking item");
		if (correctItemKey == item.nameLocalisationKey) {
			RightItemUsed(item);
			return true;
		}
        
        // A non-matching item is passed to the base Interaction's handling and reported back as
        // not used.
        base.OnUseItem(item);
        return false;
	}


	void OnReachedinteraction(){
		SpeakCharacterAction dialogueAction = new SpeakCharacterAction(hc, correctItemDialogue);
		hc.stateMachine.RunAction(dialogueAction);
		dialogueAction.onDoneEvent += OnSpeakDone;
		base.DoInteraction();
	}

	void OnSpeakDone(){
		InventoryManager.instance.ItemUsed (item);
		base.DoInteraction();
	}


}

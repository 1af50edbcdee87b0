/*
 * An interaction that finishes only once the head panel reports a correctly assembled head.
 * Otherwise it opens the panel and plays one of two dialogues: one when every part is present but
 * the assembly is wrong, the other when parts are missing. It also subscribes to the panel's close
 * event, so closing a correctly assembled panel later restores the inventory GUI and finishes the
 * interaction.
 */
using UnityEngine;
public class DeadHeadInteraction : Interaction
{
	public Dialogue incompleteHeadDialogue;
	public Dialogue wrongAssembledHeadDialogue;
	public Dialogue onClickDialogue;
	public string correctItem = "DeadHead0";

	override protected void Start()
	{
		base.Start();
		InventoryGUIDeadHeadPanel.instance.onClose += OnheadPanelClose;
	}

	public override void OnTouchEnd(OnTapData data)
	{
		HighlightManager.instance.ShowInteractHighlight(this);
		// Interaction ignoring conditions
		foreach (InteractionCondition condition in conditions)
			if (!condition.OnCheckInteraction())
				return;

		// Unlike the base OnTouchEnd, a selected item always goes to OnUseItem and is then
		// deselected, whatever OnUseItem returns, and no walk-to step happens.
		interactedWithOnce = true;
		if (InventoryManager.instance.selectedItem != null) {
			OnUseItem(InventoryManager.instance.selectedItem);
			InventoryManager.instance.DeselectItem();
		} else {
			DoInteraction();
		}
	}

	protected override void DoInteraction()
	{
		UseHead();
	}

	void UseHead()
	{
		if (InventoryGUIDeadHeadPanel.instance.CorrectlyAssembled) {
			base.DoInteraction();
		} else {
			// trigger the correct dialog

			InventoryGUIDeadHeadPanel.instance.Open();
			if (InventoryGUIDeadHeadPanel.instance.HasAllParts) {
				CharacterManager.instance.interactiveCharacter.RunDialogue(wrongAssembledHeadDialogue);
			} else {
				CharacterManager.instance.interactiveCharacter.RunDialogue(incompleteHeadDialogue);
			}
            InventoryGUIDeadHeadPanel.instance.Open();
		}
	}

	void OnheadPanelClose()
	{
		// Closing the panel with a wrong or incomplete head does nothing here.
		if (InventoryGUIDeadHeadPanel.instance.CorrectlyAssembled) {
            InventoryGUI.instance.SetVisible(true);
			base.DoInteraction ();
		}
	}
}

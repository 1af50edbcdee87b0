/*
 * Interaction whose behaviour comes from listener components through events. A tap checks the
 * conditions, then either uses the selected inventory item on it or fires onClick. When
 * correctItemName is set, the interaction only completes through base.DoInteraction once that item
 * is used, which also fires onRightItemUsed. Any other item goes to the onWrongItemUsed handlers,
 * and if none claims it, the interactive character speaks the item's default use dialogue.
 */
using UnityEngine;

using JalviVo;

/// <summary>
/// A handler sets handled to true to claim the item. Because it is passed by ref, later handlers in
/// the invocation list can see an earlier claim.
/// </summary>
public delegate void OnWrongItemUsed(string itemName, ref bool handled);

public class ModularInteraction : Interaction {

	public bool hideModularInteractionHighlight { get { return hideModularHighlight; } set { hideModularHighlight = value; } }

    public string correctItemName = string.Empty;

    public event OnWrongItemUsed onWrongItemUsed;
    public event System.Action onClick, onRightItemUsed;

    #region Unity lifecycle

    public void Awake () {
    }

	/// <summary>
	/// The highlight appears even if a condition then blocks the tap. The first condition that
	/// returns false ends the tap before interactedWithOnce is set.
	/// </summary>
	public override void OnTouchEnd(OnTapData data) {
        HighlightManager.instance.ShowInteractHighlight(this);

        foreach (var condition in conditions)
        {
            if (!condition.OnCheckInteraction())
            {
                return;
            }
        }

        interactedWithOnce = true;

        if (InventoryManager.instance.selectedItem != null) {
            OnUseItem(InventoryManager.instance.selectedItem);
            InventoryManager.instance.DeselectItem();

            return;
        } else {
			DoInteraction();
		}
	}
    #endregion

    #region Interaction implementation

    protected override void DoInteraction() {
        if (onClick != null) {
            this.onClick();
        }

        // With no required item, a click alone completes the interaction. Otherwise the onClick
        // listeners run, but completion waits for OnUseItem.
        if (string.IsNullOrEmpty(correctItemName)) {
            base.DoInteraction();
        }
	}

	protected override void DoInteractionAfterActivated () {
	    base.DoInteraction();
	}

    public override bool OnUseItem (InventoryItem item) {
		print ("using item");
        if (item.nameLocalisationKey == correctItemName) {
            if (onRightItemUsed != null) {
                onRightItemUsed();
            }

            hasActivated = true;

            // RunDialogueOnDeselect is cleared before DeselectItem, so
            // SelectGavinInteraction.OnItemDeselected skips its deny line when the Gavin or Robot
            // item is spent here.
            if (item.nameLocalisationKey == "Gavin")
            {
                SelectGavinInteraction.gavinInstance.RunDialogueOnDeselect = false;
            }
            else if (item.nameLocalisationKey == "Robot")
            {
                SelectGavinInteraction.robotInstance.RunDialogueOnDeselect = false;
            }

            InventoryManager.instance.DeselectItem();

            if (item.nameLocalisationKey == "Gavin")
            {
                SelectGavinInteraction.gavinInstance.RunDialogueOnDeselect = false;
            }
            else if (item.nameLocalisationKey == "Robot")
            {
                SelectGavinInteraction.robotInstance.RunDialogueOnDeselect = false;
            }

            base.DoInteraction();

            return true;
        } else {
			bool handled = false;

			if (onWrongItemUsed != null) {
                onWrongItemUsed(item.nameLocalisationKey, ref handled);
			}

            if (handled && item.nameLocalisationKey == "Gavin")
            {
                SelectGavinInteraction.gavinInstance.RunDialogueOnDeselect = false;
            }
            else if (handled && item.nameLocalisationKey == "Robot")
            {
                SelectGavinInteraction.robotInstance.RunDialogueOnDeselect = false;
            }

            // Gavin and Robot items never fall back to default dialogue. For other items, Gavin as
            // the speaker gets the first defaultGavinUseDialogue entry if there is one; otherwise
            // the speaker gets the first defaultUseDialogue entry.
            if (!handled && item.nameLocalisationKey != "Gavin" && item.nameLocalisationKey != "Robot")
            {
                var c = CharacterManager.instance.interactiveCharacter;

                if (c.name == CharacterNames.GetNameStringForCharacter(CharacterNames.NamedCharacter.Gavin) && item.defaultGavinUseDialogue.Count > 0)
                {
                    c.RunDialogue(item.defaultGavinUseDialogue[0]);
                }
                else if (item.defaultUseDialogue.Count > 0)
                {
                    c.RunDialogue(item.defaultUseDialogue[0]);
                }
            }

            return false;
		}
	}
    #endregion
}

/*
 * When the interaction's done event fires, adds the item named itemKey to the inventory.
 */
using UnityEngine;

public class GiveItemInteractionresult : InteractionResult
{
    public string itemKey = string.Empty;

    protected override void OnInteractionRan()
    {
        InventoryManager.instance.AddItemByName(itemKey, true);
    }
}

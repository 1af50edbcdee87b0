/*
 * Data row describing one combination: two input keys, the created item's key and the conversation
 * to play.
 */
using System;
using JalviVo;

[Serializable]
public class InventoryCombine {
    public string itemKeyA = string.Empty, itemKeyB = "any", createdItemKey;

    public bool createsNewItem;

    public Conversation onCombineConversation;
}

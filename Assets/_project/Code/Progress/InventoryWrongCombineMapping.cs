/*
 * Data row naming two item keys whose combination gets a special conversation.
 */
using System;
using JalviVo;

[Serializable]
public class InventoryWrongCombineMapping
{
    public string itemKeyA, itemKeyB = "any";
    public Conversation conversation;
}

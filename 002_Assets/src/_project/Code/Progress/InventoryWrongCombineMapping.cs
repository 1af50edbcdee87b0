using System;
using jalmeTo;

[Serializable]
public class InventoryWrongCombineMapping
{
    public string itemKeyA, itemKeyB = "any";
    public Conversation conversation;
}

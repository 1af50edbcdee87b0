/*
 * Story event that adds the item named by itemKey to the inventory of the current interactive
 * character, then ends immediately. Fast-forward also gives the item.
 */
using UnityEngine;

public class GiveItemStoryEvent : StoryEvent
{
    public string itemKey = string.Empty;
    public override string description
    {
        get
        {
            // An empty key only changes the description text; OnEventEnter still passes the key as
            // it is.
            if (string.IsNullOrEmpty(itemKey))
            {
                return "not assigned";
            }
            return itemKey;
        }
    }

    public override void OnEventEnter()
    {
        InventoryManager.instance.AddItemByName(itemKey, CharacterManager.instance.interactiveCharacterName, true);
        manager.EndCurrentEvent(this);
    }
    
    public override void OnFastForward () {
        OnEventEnter();
    }
}

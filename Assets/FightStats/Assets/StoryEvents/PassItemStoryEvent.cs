/*
 * Moves an item from one character to another and ends, but only if the source character owns it.
 * Otherwise the event stays current, and nothing in this class retries the transfer.
 */
using UnityEngine;

public class PassItemStoryEvent : StoryEvent
{
    public string itemKey;
    public CharacterNames.NamedCharacter fromCharacter;
    public CharacterNames.NamedCharacter toCharacter;

    public override string description
    {
        get
        {
            return string.Format("{0} from {1} to {2}",
                                itemKey,
                                fromCharacter,
                                toCharacter);
        }
    }

    public override void OnEventEnter ()
    {
		//Pass item to person who asks for it.  
        if (InventoryManager.instance.IsItemOwnedByCharacter(itemKey, CharacterNames.GetNameStringForCharacter(fromCharacter)))
        {
            // The removal passes only the item key, not the source character.
            InventoryManager.instance.RemoveItemByName(itemKey);
            InventoryManager.instance.AddItemByName(itemKey, CharacterNames.GetNameStringForCharacter(toCharacter), true);
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnFastForward()
    {
        // Fast-forward runs the same transfer, so a skipped event also ends only when the source
        // holds the item.
        OnEventEnter();
    }
}

/*
 * Waits, checking each update, until an item is owned either by anyone or by the chosen character,
 * and then ends.
 */
using UnityEngine;

public class OwnsItemConditionStoryEvent : StoryEvent
{
    public string itemName = string.Empty;
	public CharacterNames.NamedCharacter owningCharacter;
	public bool ownedByAnyone;

    public override string description
    {
        get
        {
			if (string.IsNullOrEmpty(itemName))
			{
				return "Not Assigned";
			}
            if (ownedByAnyone)
            {
                return itemName + " owned by anyone";
            }
            return itemName + " owned by " + CharacterNames.GetNameStringForCharacter(owningCharacter);
        }
    }

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}
	
	public override void OnEventEnter ()
	{
		
	}

	public override void OnEventUpdate ()
	{
		// ownedByAnyone picks the check: true asks about any owner, while false converts
		// owningCharacter to its name string and asks about that character only.
		if (ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone(itemName) : InventoryManager.instance.IsItemOwnedByCharacter(itemName, CharacterNames.GetNameStringForCharacter(owningCharacter)))
		{
			manager.EndCurrentEvent(this);
		}
	}

    public override void OnFastForward()
    {
		//give the player the item so that re-serialising doesn't
		//mean they have to take the item back off them selves
		InventoryManager.instance.AddItemByName(itemName, true);
        // The item is added through AddItemByName(name, true), the overload without a character,
        // before the event ends.
        manager.EndCurrentEvent(this);
    }
}

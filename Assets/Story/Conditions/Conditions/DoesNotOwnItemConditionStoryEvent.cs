/*
 * Exit condition polled each update. It passes once no one owns the item or, when ownedByAnyone is
 * false, once the chosen character does not. Fast-forward removes the item by name before ending,
 * so the inventory matches what the condition waits for.
 */
using UnityEngine;

public class DoesNotOwnItemConditionStoryEvent : StoryEvent {

    public CharacterNames.NamedCharacter owningCharacter;
    public bool ownedByAnyone;

    public string itemName = string.Empty;

    public override string description {
		get {
            // An empty or null item name reads as unassigned.
            if (string.IsNullOrEmpty(itemName))
            {
                return "Not Assigned";
            }

            if (ownedByAnyone){
                return itemName + " not owned by anyone";
            }

            return itemName + " not owned by " + CharacterNames.GetNameStringForCharacter(owningCharacter);
		}
	}

	public override bool hasExitCondition {
		get {
			return true;
		}
	}

	public override void OnEventEnter(){
		
	}
	
	public override void OnEventUpdate ()
	{
		if(!(ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone(itemName) : InventoryManager.instance.IsItemOwnedByCharacter(itemName, CharacterNames.GetNameStringForCharacter(owningCharacter)))){
			manager.EndCurrentEvent(this);
		}	
	}

	public override void OnFastForward()
	{
		InventoryManager.instance.RemoveItemByName(itemName);
		manager.EndCurrentEvent(this);
	}
}

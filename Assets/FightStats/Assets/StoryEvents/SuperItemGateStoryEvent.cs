/*
 * Gates the story on inventory: it ends when every item in haveItems is owned and none in
 * notHaveItems is, for one character or for anyone. It checks once on entry, then re-checks
 * whenever InventoryManager raises checkItemsUpdate, and detaches itself once the conditions hold.
 * Fast-forward forces that state by adding the wanted items and removing the unwanted ones before
 * ending.
 */
using UnityEngine;

public class SuperItemGateStoryEvent : StoryEvent
{
	public CharacterNames.NamedCharacter owningCharacter;
	public bool ownedByAnyone;

	public string[] haveItems;
	public string[] notHaveItems;
	int haveItemAmount = 0;
	bool allHaveItems = false;
	int notHaveItemAmount = 0;
	bool allNotHaveItems = false;
	
	int tokenAmount = 0;

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override string description
	{
		get
		{
			return "Have "+ haveItemAmount +"/"+ haveItems.Length +", NotHave "+ notHaveItemAmount +"/" + notHaveItems.Length;
		}
	}

	public override void OnEventEnter ()
	{
		checkItems();
		// Removing the handler before adding it keeps repeated entries from stacking duplicate
		// subscriptions.
		InventoryManager.instance.checkItemsUpdate -= checkItems; 
		InventoryManager.instance.checkItemsUpdate += checkItems; 
	}

	public override void OnRewind ()
	{
		haveItemAmount = 0;
		notHaveItemAmount = 0;
		allHaveItems = false;
		allNotHaveItems = false;
	}
	
	public override void OnEventUpdate ()
	{
	}

	public void checkItems (){
		// Counts and flags restart from zero on each check, so the description shows the latest
		// result.
		haveItemAmount = 0;
		notHaveItemAmount = 0;
		allHaveItems = false;
		allNotHaveItems = false;
		Debug.Log ("checking tokens in "+ this.manager.name);
		if (haveItems.Length > 0)
		{
			foreach (string t in haveItems)
			{
				// Example: with two names in haveItems and only one owned, haveItemAmount is 1 and
				// allHaveItems stays false; owning both makes it 2 and sets allHaveItems true.
				if ((ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone (t) : InventoryManager.instance.IsItemOwnedByCharacter (t, CharacterNames.GetNameStringForCharacter(owningCharacter))))
				{
					haveItemAmount += 1;
					if (haveItemAmount == haveItems.Length)
					{
						Debug.Log ("all HAVE items");
						allHaveItems = true;
					}
				}
			}
		} else {
			// An empty list counts as satisfied.
			allHaveItems = true;
		}
		
		
		if (notHaveItems.Length > 0)
		{
			foreach (string t in notHaveItems)
			{
				if (!(ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone (t) : InventoryManager.instance.IsItemOwnedByCharacter (t, CharacterNames.GetNameStringForCharacter(owningCharacter))))
				{
					notHaveItemAmount += 1;
					if (notHaveItemAmount > notHaveItems.Length)
					{
						notHaveItemAmount = 0;
					}
					if (notHaveItemAmount == notHaveItems.Length)
					{
						allNotHaveItems = true;
						Debug.Log ("all HAVENOT items");
					}
				}
			}
		} else {
			allNotHaveItems = true;
		}
		
		
		if (allHaveItems && allNotHaveItems)
		{
			Debug.Log ("Item conditions met in" + this.manager.name + " ("+ this.manager.currentIndex +")");
			haveItemAmount = 0;
			notHaveItemAmount = 0;
			InventoryManager.instance.checkItemsUpdate -= checkItems;
			manager.EndCurrentEvent(this);
		}
	}

    public override void OnFastForward()
    {
		// Detaching first means any checkItemsUpdate raised by the changes below no longer reaches
		// this event.
		InventoryManager.instance.checkItemsUpdate -= checkItems;

		foreach (string t in haveItems)
		{
			InventoryManager.instance.AddItemByName(t, true);
		}
		foreach (string t in notHaveItems)
		{
			InventoryManager.instance.RemoveItemByName(t);
		}
		
		checkItems ();
		manager.EndCurrentEvent(this);
     }
}

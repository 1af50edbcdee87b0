/*
 * Singleton that keeps one Inventory per character, looks items up in its databases, tracks the
 * selected item and raises events on add, remove, select and deselect. Adding through the manager
 * moves an item out of whichever inventory held it. CombineItems tries database combinations
 * first, then wrong-combine replies, then a default dialogue. State is saved through
 * SerialisationBehaviour as the current owner's name followed by each inventory's Serialise
 * string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using JalviVo;

public class InventoryManager : SerialisationBehaviour {

    public Dialogue combineFailedDefaultDialogue;

    public List<InventoryDatabase> databases = new List<InventoryDatabase>();
   
	/// <summary>
	/// Filled lazily by GetInventoryForCharacter; nothing in this class removes entries.
	/// </summary>
	List<Inventory> inventories = new List<Inventory>();
	public Inventory currentInventory { get; private set; }

	public InventoryItem selectedItem { get; private set; }

	public delegate void CheckItemUpdate();
	public event CheckItemUpdate checkItemsUpdate;

	public event Action<InventoryItem, bool, Inventory> OnItemAdded;
	public event Action<InventoryItem, Inventory> OnItemRemoved;
   	public event Action<InventoryItem> OnItemSelected;
	public event Action<InventoryItem> OnItemDeselected;
	public event Action<Inventory> OnInventoryChanged;

    public event Action OnWrongItemCombineComplete;

	string combinedItemCreated;

	#region Combine

	public void SetSlideSize()
    {
    }

    /// <summary>
    /// The first database with a matching combination wins and the method returns there.
    /// Wrong-combine replies are only searched when no database combines the pair.
    /// </summary>
    public void CombineItems(string itemA, string itemB)
    {
        InventoryCombine combination;

        foreach (var db in databases)
        {
            if (db.CanBeCombined(itemA, itemB, out combination))
            {
                // The selection is cleared before the conversation starts. The new item goes to
                // the current inventory with firstTimeAdded false, and each input is removed only
                // if its typeOfUse is Once.
                instance.DeselectItem();
                ConversationTimelineManager.instance.RunConversation(combination.onCombineConversation, OnCombineConversationEnded);

                combinedItemCreated = combination.createdItemKey;

                AddItemByName(combinedItemCreated, false);

                // Remove items  (only if they're consumed on use)
                InventoryItem item;

                // For an unknown key, GetItemByName returns a fresh InventoryItem whose typeOfUse
                // is the enum default, Once. RemoveItemByName then finds nothing and does nothing.
                GetItemByName(itemA, out item);

                if (item.typeOfUse == InventoryItem.TypeOfUse.Once)
                {
                    RemoveItemByName(itemA);
                }

                GetItemByName(itemB, out item);

                if (item.typeOfUse == InventoryItem.TypeOfUse.Once)
                {
                    RemoveItemByName(itemB);
                }

                return;
            }
        }

        foreach (var db in databases)
        {
            Conversation convo;

            if (db.UniqueResponseForWrongCombine(itemA, itemB, out convo))
            {
                ConversationTimelineManager.instance.RunConversation(convo, OnWrongCombineConversationEnded);
                return;
            }
        }

        // With no match anywhere, the interactive character speaks the fallback dialogue. It still
        // ends through OnWrongCombineConversationEnded, so OnWrongItemCombineComplete fires on
        // both failure paths.
        DialogueManager.instance.ShowDialogue(combineFailedDefaultDialogue, CharacterManager.instance.interactiveCharacter, OnWrongCombineConversationEnded);
    }

    void OnWrongCombineConversationEnded()
    {
        if (this.OnWrongItemCombineComplete != null)
        {
            this.OnWrongItemCombineComplete();
        }
    }

    void OnCombineConversationEnded()
    {
        InventoryGUI.instance.OpenInventory();
    }

	#endregion

	/// <summary>
	/// OnInventoryChanged fires only when the looked-up inventory differs from the current one. An
	/// unknown name creates an empty inventory for that character.
	/// </summary>
	public void ChangeCurrentInventory(string inventoryCharacterName){
		var newInventory = GetInventoryForCharacter(inventoryCharacterName);

        if (newInventory != currentInventory)
        {
            currentInventory = newInventory;

            if (OnInventoryChanged != null)
            {
                OnInventoryChanged(currentInventory);
            }
        }
	}

	/// <summary>
	/// Targets the current owner's inventory, or Bertram's before any inventory is current.
	/// checkItemsUpdate fires here every time, and also inside the overload when the item is
	/// actually added, so a successful add raises it twice.
	/// </summary>
	public void AddItemByName(string itemNameLocalisationKey, bool firstTimeAdded = true){
        string defaultInventoryCharacterName = CharacterNames.GetNameStringForCharacter(CharacterNames.NamedCharacter.Bertram);

        if (currentInventory != null)
        {
            defaultInventoryCharacterName = currentInventory.owningCharacterName;
        }

        AddItemByName(itemNameLocalisationKey, defaultInventoryCharacterName, firstTimeAdded);

        if (checkItemsUpdate != null)
        {
            checkItemsUpdate();
        }
    }

	public void AddItemByName(string itemNameLocalisationKey, string inventoryCharacterName, bool firstTimeAdded = true){
		InventoryItem item;
		// Unknown keys are ignored. An item already in the target inventory changes nothing and
		// raises no events.
		if (GetItemByName(itemNameLocalisationKey, out item)){
			var inventoryToAddTo = GetInventoryForCharacter(inventoryCharacterName);
			if (!inventoryToAddTo.ContainsItem(item)){
				// The item is moved rather than duplicated. The token is built from the key, so
				// key Map gives "ItemMapAdded".
				var inventoryWithItem = GetInventoryContainingItem(item);
				if (inventoryWithItem != null){
					inventoryWithItem.RemoveItem(item);
				}
				inventoryToAddTo.AddItem(item);
				if (OnItemAdded != null) OnItemAdded(item, firstTimeAdded, inventoryToAddTo);
                TokenManager.instance.AddToken("Item" + itemNameLocalisationKey + "Added");
                if (checkItemsUpdate != null)
                {
                    checkItemsUpdate();
                }
			}
		}
	}

	/// <summary>
	/// Does nothing for unknown keys or for items no inventory holds. OnItemRemoved receives the
	/// inventory the item left.
	/// </summary>
	public void RemoveItemByName(string itemNameLocalisationKey){
		InventoryItem item;
		if (GetItemByName(itemNameLocalisationKey, out item)){
			var inventoryWithItem = GetInventoryContainingItem(item);
			if (inventoryWithItem != null){
				inventoryWithItem.RemoveItem(item);
				if (OnItemRemoved != null){
					OnItemRemoved(item, inventoryWithItem);
				}

                if (checkItemsUpdate != null)
                {
                    checkItemsUpdate();
                }
			}
		}
	}

	/// <summary>
	/// Databases are searched in list order, and the first definition with the key wins. On
	/// failure, foundItem is a new empty InventoryItem rather than null, so callers rely on the
	/// return value.
	/// </summary>
	bool GetItemByName(string itemName, out InventoryItem foundItem){
        foreach (var db in databases)
        {
            foundItem = db.items.Find(item => item.nameLocalisationKey == itemName);

            if (foundItem != null)
            {
                return true;
            }
        }

        foundItem = new InventoryItem();

        return false;
	}

	Inventory GetInventoryForCharacter (string characterName){
		var foundInventory = inventories.Find(searchInventory => searchInventory.owningCharacterName == characterName);
		if (foundInventory == null){
			foundInventory = new Inventory();
			foundInventory.owningCharacterName = characterName;
			inventories.Add(foundInventory);
		}
		return foundInventory;
	}

	Inventory GetInventoryContainingItem (InventoryItem item){
		for (int i = 0; i < inventories.Count; i++){
			if (inventories[i].ContainsItem(item)){
				return inventories[i];
			}
		}
		return null;
	}

    /// <summary>
    /// Set in Awake, so the most recently woken manager is the one reached through instance.
    /// </summary>
    public static InventoryManager instance { get; private set; }

	void Awake () {
        instance = this;
	}

	public void ItemUsed(InventoryItem item){
		if (item.typeOfUse == InventoryItem.TypeOfUse.Once){
			RemoveItemByName(item.nameLocalisationKey);
		}
	}

	public bool IsItemSelected(string name){
		if (selectedItem == null) return false;
        if (selectedItem.nameLocalisationKey == name)
        {
            return true;
        }
		return false;
	}

	public bool SelectItem(string itemName){
		// The old selection's OnItemDeselected fires before the new lookup. For an unknown name,
		// selectedItem becomes the empty placeholder and OnItemSelected is not raised.
		DeselectItem();
		InventoryItem item;
		var success = GetItemByName(itemName, out item);
		selectedItem = item;
		if (success && OnItemSelected != null){
			OnItemSelected(selectedItem);
		}
		return success;
	}

	public void DeselectItem(){
		// Raised only when something was selected, so two calls in a row raise it once.
		if (selectedItem != null && OnItemDeselected != null){
			OnItemDeselected(selectedItem);
		}
		selectedItem = null;
	}

	/// <summary>
	/// Asking about a character with no inventory creates an empty one as a side effect.
	/// </summary>
	public bool IsItemOwnedByCharacter (string itemName, string characterName){
		var inventory = GetInventoryForCharacter(characterName);
		if (inventory.FindItemByName(itemName) != null) return true; else return false;
	}

	/// <summary>
	/// False both for unknown keys and for known items nobody holds.
	/// </summary>
	public bool IsItemOwnedByAnyone (string itemName){
		InventoryItem item;
		if (GetItemByName(itemName, out item)){
			return GetInventoryContainingItem(item) != null;
		}
		return false;
	}

	void Start () {
		base.Start();

		// Falls back to Bertram's inventory only if no current inventory has been chosen by this
		// point.
		if (currentInventory == null){
			ChangeCurrentInventory(CharacterNames.GetNameStringForCharacter(CharacterNames.NamedCharacter.Bertram));
		}
	}
	
	public override bool IsSingleInstance { get { return true; } }
	/// <summary>
	/// tokens[0] names the current owner, and every later token is one inventory string. A single
	/// empty token means nothing was saved. Example: "Bertram", "Bertram,Key", "Gavin,Map" moves
	/// Key to Bertram and Map to a newly created Gavin inventory, then makes Bertram current.
	/// </summary>
	protected override void DeserialiseTokens (string[] tokens){
		if (tokens.Length == 1 && string.IsNullOrEmpty(tokens[0])) return;

		for (int i = 1; i < tokens.Length; i++){
			DeserialiseInventory(tokens[i]);
		}

		ChangeCurrentInventory(tokens[0]);
	}

	/// <summary>
	/// Relies on currentInventory being set, which Start or DeserialiseTokens ensures.
	/// </summary>
	public override string GetSerialisedString (){
		var data = currentInventory.owningCharacterName;
		foreach (var inventory in inventories){
			data += serialisationSeparator;
			data += inventory.Serialise();
		}
		return data;
	}

	/// <summary>
	/// Items are re-added through AddItemByName, which creates the owner's inventory on demand. The
	/// local Inventory only carries the name and is never stored, so a saved inventory with no
	/// items is not recreated here.
	/// </summary>
	void DeserialiseInventory (string data){
		var items = data.Split(new char[]{','});
		var newInventory = new Inventory();
		newInventory.owningCharacterName = items[0];
		for (int i = 1; i < items.Length; i++){
			AddItemByName(items[i], newInventory.owningCharacterName, false);
		}
	}
}

/*
 * Holds one character's items, and AddItem keeps the list free of duplicates. Serialise writes the
 * owner name followed by each item key, comma separated, for example "Bertram,Key,Map".
 */
using UnityEngine;
using System.Collections.Generic;
using JalviVo;

public class Inventory {

	public string owningCharacterName;
	public List<InventoryItem> items = new List<InventoryItem>();
	
	public bool ContainsItem (InventoryItem item){
		return items.Contains(item);
	}

	public void AddItem (InventoryItem item){
		if (!ContainsItem(item)){
			items.Add(item);
		}
	}

	public void RemoveItem (InventoryItem item){
		items.Remove(item);
	}

	public InventoryItem FindItemByName (string itemName){
		// Returns null when no item has that key.
		return items.Find( i => i.nameLocalisationKey == itemName);
	}

	public string Serialise(){
		string data = owningCharacterName;
		foreach (var item in items){
			data += ",";
			data += item.nameLocalisationKey;
		}
		return data;
	}
}

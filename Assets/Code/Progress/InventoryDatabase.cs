/*
 * Asset holding item definitions, valid combinations and special replies to invalid combinations.
 * Both lookups scan their list in order, accept the two keys in either order and stop at the first
 * match.
 */
using UnityEngine;
using System.Collections.Generic;
using JalviVo;

public class InventoryDatabase : ScriptableObject {

	public List<InventoryItem> items = new List<InventoryItem>();

	public List<InventoryCombine> combinations = new List<InventoryCombine>();

	public List<InventoryWrongCombineMapping> wrongCombinations = new List<InventoryWrongCombineMapping>();

	/// <summary>
	/// The out conversation is null whenever this returns false.
	/// </summary>
	public bool UniqueResponseForWrongCombine(string itemA, string itemB, out Conversation conversation)
    {
        foreach (var wrongCombine in wrongCombinations)
        {
	        if (wrongCombine.itemKeyA == itemA && wrongCombine.itemKeyB == itemB)
	        {
		        conversation = wrongCombine.conversation;
		        return true;
	        }

	        // The reversed check lets a row stored as A,B also answer B,A.
	        if (wrongCombine.itemKeyA == itemB && wrongCombine.itemKeyB == itemA)
	        {
		        conversation = wrongCombine.conversation;
		        return true;
	        }
        }

        conversation = null;

        return false;
    }

	public bool CanBeCombined(string itemA, string itemB, out InventoryCombine combination)
    {
	    // combination stays null when no row matches. InventoryManager.CombineItems tests the
	    // return value before touching it.
	    combination = null;

        foreach (var combine in combinations)
        {
	        if (combine.itemKeyA == itemA && combine.itemKeyB == itemB)
	        {
		        combination = combine;
		        return true;
	        }

	        if (combine.itemKeyA == itemB && combine.itemKeyB == itemA)
	        {
		        combination = combine;
		        return true;
	        }
        }

        return false;
    }
}

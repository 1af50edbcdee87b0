/*
 * Answers chosen wrong items with a line from the interactive character, using the first mapping
 * whose itemName matches.
 */
using UnityEngine;
using System.Collections.Generic;
using JalviVo;
using System;

public class OnWrongItemRunDialogue : OnWrongItemEventListener {
    
    [Serializable]
    public class Mapping {
        public string itemName;
        public Dialogue dialogue;
    }

    public List<Mapping> mappings;

    /// <summary>
    /// Applies to every mapping. The item is removed right after RunDialogue is called, not from a
    /// completion callback.
    /// </summary>
    public bool removeItemFromInventory;

    protected override bool WillHandleWrongItem(string itemName) {
        var m = mappings.Find(mapping => mapping.itemName == itemName);

        return m == null ? false : true;
    }

    protected override void OnWrongItem (string itemName) {
        var mapping = mappings.Find(m => m.itemName == itemName);

        if (mapping != null) {
            CharacterManager.instance.interactiveCharacter.RunDialogue (mapping.dialogue);
            
            if (removeItemFromInventory) {
                InventoryManager.instance.RemoveItemByName (itemName);
            }
        }
    }
}

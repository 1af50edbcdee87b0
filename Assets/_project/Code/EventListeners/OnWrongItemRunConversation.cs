/*
 * Answers chosen wrong items with a conversation, using the first mapping whose itemName matches.
 * It can also remove that item once the conversation ends.
 */
using UnityEngine;
using System.Collections.Generic;
using JalviVo;
using System;

public class OnWrongItemRunConversation : OnWrongItemEventListener {


    [Serializable]
    public class Mapping {
        public string itemName;
        public Conversation conversation;
		public bool removeItemFromInventory;
	}

    public List<Mapping> mappings;

    /// <summary>
    /// Kept so OnConversationEnded, which receives no arguments, knows which mapping finished. A
    /// second wrong item before the end replaces it.
    /// </summary>
    Mapping lastMapping;

    protected override bool WillHandleWrongItem(string itemName) {
        var m = mappings.Find(mapping => mapping.itemName == itemName);

        return m == null ? false : true;
    }

    protected override void OnWrongItem (string itemName) {
		print ("On wrong item " + itemName);
        lastMapping = mappings.Find(m => m.itemName == itemName);

        if (lastMapping != null) {
            ConversationTimelineManager.instance.RunConversation(lastMapping.conversation, OnConversationEnded);
        }
	}

	void OnConversationEnded() {
		if(lastMapping.removeItemFromInventory) {
			InventoryManager.instance.RemoveItemByName(lastMapping.itemName);
		}
	}
}

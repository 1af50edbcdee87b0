/*
 * Closes the inventory, then opens the dead head panel.
 */
using UnityEngine;

public class InventoryGUIDeadHeadItem : MonoBehaviour {

	public void OnButton() {
		InventoryGUI.instance.CloseInventory();
		InventoryGUIDeadHeadPanel.instance.Open();
	}
}

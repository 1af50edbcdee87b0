using UnityEngine;

/// <summary>
/// The inventory's inspect panel: the inspected item's sprite and its localised description.
/// </summary>
public class InventoryInspectGUI : MonoBehaviour {

	public UI2DSprite itemSprite;
	public UILocalize description;

	public InventoryItem CurrentItem { get; private set; }

	/// <summary>
	/// InventoryGUI compares CurrentItem with a removed item to decide whether to close the
	/// inspector.
	/// </summary>
	public void UpdateUIForItem(InventoryItem item) {
		CurrentItem = item;
		itemSprite.sprite2D = item.sprite;
		description.key = item.inspectLocalisationKey;
		description.Localize();
	}
}

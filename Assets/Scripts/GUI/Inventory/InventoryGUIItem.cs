using UnityEngine;

/// <summary>
/// One item in the inventory slide. Tapped, it is selected (to be used on a hotspot); tapped again while selected,
/// it is inspected. Dragged onto another item, the two are combined.
/// </summary>
public class InventoryGUIItem : UIDragDropItem {

	public AnimationCurve addToInventoryScaleCurve;

	public InventoryItem item { get; private set; }

	InventoryGUI gui;

	public void Setup(InventoryItem item, InventoryGUI gui) {
		this.item = item;
		this.gui = gui;
		UI2DSprite sprite = GetComponentInChildren<UI2DSprite>();
		if (sprite != null) {
			sprite.sprite2D = item.sprite;
		}
	}

	/// <summary>
	/// Scales the item by the curve over the curve's length.
	/// </summary>
	public void PlayTween(AnimationCurve curve) {
		// Starts from the scale at the time of the call, so the curve values multiply that scale.
		Vector3 scale = transform.localScale;
		float length = curve.lastTime();
		StartCoroutine(pTween.To(length, t => transform.localScale = scale * curve.Evaluate(t * length)));
	}

	void OnClick() {
		// The first tap selects the item, and a tap on the already selected item opens the
		// inspector.
		if (InventoryManager.instance.IsItemSelected(item.nameLocalisationKey)) {
			gui.OpenItemInspector(item);
		} else {
			InventoryManager.instance.SelectItem(item.nameLocalisationKey);
			gui.GUIItemSelected();
		}
	}

	protected override void OnDragDropStart() {
		gui.CreateItemDummyOnDrag(transform);
		gui.CloseInventoryOnDragOutside();
	}

	protected override void OnDragDropRelease(GameObject surface) {
		// The drag dummy is removed on every release, whether or not anything is combined.
		gui.DestroyDummyAfterDrag();
		// surface is null when the item is dropped on nothing. Only a drop onto another item
		// combines, with the dragged item named first.
		InventoryGUIItem other = surface != null ? surface.GetComponent<InventoryGUIItem>() : null;
		if (other != null) {
			InventoryManager.instance.CombineItems(item.nameLocalisationKey, other.item.nameLocalisationKey);
		}
	}
}

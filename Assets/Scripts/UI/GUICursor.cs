/*
 * Hides the system cursor and moves this object to follow the mouse through the UI camera each
 * frame. It switches between a standard cursor sprite and an item cursor when InventoryManager
 * raises select, deselect and remove events. Start stores the item cursor's authored size and
 * local position, so each selection sizes and offsets the cursor from those originals rather than
 * from the last item. Update also asks HighlightManager whether the mouse is over an Interaction
 * and scales the item cursor only when that answer changes.
 */
using UnityEngine;

public class GUICursor : MonoBehaviour 
{
	public Sprite gavinCursor;
	public string gavinItemName = "Gavin";

	private Camera uiCamera;

	public UI2DSprite standardCursor;

	public UI2DSprite itemCursorPointer;
	public UI2DSprite itemCursor;

	private static bool screenRecord;

	private int width;
	private int height;

	private float itemOffsetX;
	private float itemOffsetY;

	private Vector3 itemOfset;

	private bool wasOverInteraction;

	void Start() 
	{
		Cursor.visible = false;

		uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

		itemCursorPointer.enabled = false;
		itemCursor.enabled = false;

		// Authored size and position, stored once; OnItemSelected always scales from these, so
		// repeated selections do not compound.
		width = itemCursor.width;
		height = itemCursor.height;

		itemOfset = itemCursor.transform.localPosition;
		itemOffsetX = itemOfset.x;
		itemOffsetY = itemOfset.y;

		if (InventoryManager.instance != null)
		{
			InventoryManager.instance.OnItemSelected += OnItemSelected;
			InventoryManager.instance.OnItemRemoved += OnItemRemoved;
			InventoryManager.instance.OnItemDeselected += OnItemDeselected;
		}
	}

	void OnItemRemoved(InventoryItem item, Inventory inventory)
	{
		// A removal from an inventory other than the current one leaves the item cursor in place.
		if (InventoryManager.instance.currentInventory == inventory)
		{
			ShowStandardCursor();
		}
	}
    
    void OnItemDeselected(InventoryItem item)
    {
		ShowStandardCursor();
    }

	void ShowStandardCursor()
	{
		itemCursorPointer.enabled = false;
		itemCursor.enabled = false;
		standardCursor.enabled = true;
	}
    
    void OnItemSelected(InventoryItem item)
    {
		itemCursorPointer.enabled = true;
		itemCursor.enabled = true;
		standardCursor.enabled = false;

		// The item named by gavinItemName uses a fixed 40x40 sprite and a fixed (10, -10) offset
		// instead of the item's own sprite and scale factor.
		if (item.nameLocalisationKey != gavinItemName)
		{
		    itemCursor.sprite2D = item.sprite;

	        itemCursor.width = (int)(width * item.iOSNguiScalingNonsenseFactor.x);
	        itemCursor.height = (int)(height * item.iOSNguiScalingNonsenseFactor.y);

			// Moves the sprite right and down by half of the size it lost. For example, width 100
			// with factor 0.5 gives 50, so x becomes itemOffsetX + 25 and y becomes itemOffsetY -
			// 25.
			itemCursor.transform.localPosition = new Vector3(itemOffsetX + (0.5f * (width - itemCursor.width)), itemOffsetY - (0.5f * (height - itemCursor.height)), 0);

	        itemCursor.SetDirty();
		}
		else
		{
			itemCursor.sprite2D = gavinCursor;
			itemCursor.width = 40;
			itemCursor.height = 40;

			itemCursor.transform.localPosition = itemOfset + new Vector3(10, -10, 0);
		}
    }

	void IsOverHighlightChanged(bool overHighlight)
	{
		if (overHighlight)
		{
			TweenScale.Begin(itemCursor.gameObject, 0.2f, new Vector3(1.15f, 1.15f, 1f));
		}
		else
		{
			TweenScale.Begin(itemCursor.gameObject, 0.1f, Vector3.one);
		}

		wasOverInteraction = overHighlight;

	}
	
	void Update() 
	{
		Vector3 updatePos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
		// Keeps the cursor's own depth so only x and y follow the mouse.
		updatePos.z = transform.position.z;
		transform.position = updatePos;
		
		if (Camera.main != null)
		{
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Flattens onto z = 0 before the 2D physics query.
			point.z = 0;

			Interaction interaction;
			bool isOverHighlight = HighlightManager.instance.IsPointOverHighlight(point, out interaction);
			// Reacts only on a change, so the tween is not restarted every frame.
			if (isOverHighlight != wasOverInteraction)
			{
				IsOverHighlightChanged(isOverHighlight);
			}
		}
	}

	void ToggleCursor()
	{
		if (screenRecord)
		{
			itemCursorPointer.enabled = false;
			itemCursor.enabled = false;
			standardCursor.enabled = false;
			Cursor.visible = true;
		}
		else
		{
			Cursor.visible = false;
			standardCursor.enabled = true;
		}
	}

}

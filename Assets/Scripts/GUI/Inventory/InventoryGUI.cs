/*
 * Runs the sliding inventory panel: it mirrors the current inventory as children of a UIGrid and
 * animates opening, closing and newly added items through InventoryGUIPositioner. InventoryManager
 * events rebuild or update the grid, while dialogue and conversation events hide the panel. Hiding
 * uses a persisted visible flag plus a token counter, and OpenInventory refuses while the flag is
 * false or any token is held. An add animation holds its own flag, and CloseInventory ignores
 * calls while it runs. The only state saved is the visible flag, restored through SetVisible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InventoryGUI : SerialisationBehaviour {

	//dead head handled differently
	private const string deadHeadKey = "AAAADeadHead";

	public InventoryGUIItem guiItemPrefab;
	public int guiItemDepth = 300;
	public InventoryInspectGUI inspectGUI;

	/// <summary>
	/// Set by OpenItemInspector and cleared only in CloseInventory.
	/// </summary>
	private bool isInspectOpen;
	public bool IsInspectOpen { get {	return isInspectOpen; } }

	//tweens for manual animations
	private InventoryGUIPositioner positioner;

	public AnimationCurve tweenCurveIn;
	public AnimationCurve tweenCurveOut;
	public AnimationCurve tweenCurveInNewItem;
	public AnimationCurve tweenCurveOutNewItem;

	/// <summary>
	/// Seconds a newly added item stays on screen before the panel slides back.
	/// </summary>
	public float newItemStayDuration = 1;

	private bool opened; 
	public bool Opened { get { return opened; } }

	public UI2DSprite hoverHighlight;

	/// <summary>
	/// guiMask is used for hover highlighting and for detecting the pointer leaving the panel;
	/// combineMask only by IsOutsideInventory.
	/// </summary>
	public LayerMask guiMask;
	public LayerMask combineMask;
	public UICamera uiCamera;

	/// <summary>
	/// Smoothed value in the 0 to 1 range that blends the highlight colour between clear and white.
	/// </summary>
	private float hoverOpacity;
	public float hoverOpacityTime = 1;
	private float hoverOpacityVelocity;
	private float hoverOpacityTarget = 1;

	private Color fadedOut = Color.clear;
	private Color fadedIn = Color.white;

	public static InventoryGUI instance { get; private set;}

	public bool isPhone = true;

	/// <summary>
	/// Each holder of a token keeps the panel hidden; the panel may open only when the counter is
	/// empty.
	/// </summary>
	private TokenCounter hideTokenCounter = new TokenCounter();

	private bool visible = true;

	private TokenCounter.Token dialogueHideCounter;
	private TokenCounter.Token conversationHideCounter;
	
	/// <summary>
	/// True for the whole of AnimateItemAdded; while set, CloseInventory and DetermineVisibility
	/// will not close the panel.
	/// </summary>
	private bool animatingAddingItem;
	public bool AnimatingAddingItem { get { return animatingAddingItem; } }
	
	private GameObject slide;

	public AudioClip opencloseClip;

	private UIGrid grid;

	private List<InventoryGUIItem> guiItems = new List<InventoryGUIItem>();

	public InventoryGUIDeadHeadItem deadHeadItem;

	private int counter;
	//store head object
	private GameObject headObject;

	public GameObject dummyItemPrefab;
	private GameObject dummyItemPlaceholder;


	public event System.Action onInventoryOpen;
	public event System.Action onInventoryClose;

	public event System.Action onItemSelected;

	void Awake() {
		instance = this;
		// Both lookups need the InventorySlide/ItemGrid hierarchy under this object; otherwise
		// Find returns null and the next call throws.
		grid = transform.Find ("InventorySlide/ItemGrid").GetComponent<UIGrid>();

		InventoryManager.instance.OnInventoryChanged += OnInventoryChanged;
		slide = transform.Find("InventorySlide").gameObject;
		positioner = GetComponent<InventoryGUIPositioner>();
	}

	// Use this for initialization
	void Start () {
		DialogueManager.instance.onRunDialogueStarted += OnRunDialogueStarted;
		DialogueManager.instance.onRunDialogueEnded += OnRunDialogueEnded;

		ConversationTimelineManager.instance.onRunConversationStarted += OnRunConversationStarted;
		ConversationTimelineManager.instance.onRunConversationEnded += OnRunConversationEnded;

		InventoryManager.instance.OnItemAdded += OnItemAdded;
		InventoryManager.instance.OnItemRemoved += OnItemRemoved;

		InventoryManager.instance.OnWrongItemCombineComplete += OnWrongCombineEnded;

		base.Start ();
	}
	
	void Update() {
		CalculateHoverHighlight();
		
		// Right click deselects the held item; for Gavin or Robot it first clears
		// RunDialogueOnDeselect on the matching instance.
		if (Input.GetMouseButtonDown(1)) {
			if(InventoryManager.instance.IsItemSelected("Gavin")) {
				SelectGavinInteraction.gavinInstance.RunDialogueOnDeselect = false;
			}
			
			else if(InventoryManager.instance.IsItemSelected("Robot")) {
				SelectGavinInteraction.robotInstance.RunDialogueOnDeselect = false;
			}

			InventoryManager.instance.DeselectItem();
		}
	}

	private void OnWrongCombineEnded () {
		OpenInventory();
	}

	//returns true when the pointer is not over the combine area
	private bool IsOutsideInventory() {
		// Any hit on combineMask counts, whichever collider it is.
		Ray pickRay = uiCamera.cachedCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits3d = Physics.RaycastAll(pickRay, float.PositiveInfinity, combineMask);
		if (hits3d.Length == 0) { 
			return true;	
		} 
		return false;
	}

	private void CalculateHoverHighlight() {
		Ray pickRay = uiCamera.cachedCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits3d = Physics.RaycastAll(pickRay, float.PositiveInfinity, guiMask);

		bool foundItem = false;

		// If several items are hit, the last one in the hits array places the highlight.
		foreach (RaycastHit hit in hits3d) {

			InventoryGUIItem hoveredItem = hit.collider.GetComponent<InventoryGUIItem>();
			if (hoveredItem != null) {
				foundItem = true;
				hoverHighlight.transform.position = hoveredItem.transform.position;
				hoverOpacityTarget = 1;
			}
		}

		if (!foundItem) {
			hoverOpacityTarget = 0;
		}

		// Example: with hoverOpacity at 0.5, Lerp gives a colour of 0.5 in every channel, alpha
		// included, so the highlight is half faded.
		hoverOpacity = Mathf.SmoothDamp(hoverOpacity, hoverOpacityTarget, ref hoverOpacityVelocity, hoverOpacityTime);
		hoverHighlight.color = Color.Lerp(fadedOut, fadedIn, hoverOpacity);
	}

	/// <summary>
	/// The caller must keep the returned token and pass it to RemoveHideCounter to let the panel
	/// show again.
	/// </summary>
	public TokenCounter.Token AddHideCounter() {
		TokenCounter.Token token = hideTokenCounter.AddToken();
		DetermineVisibility();
		return token;
	}

	public void RemoveHideCounter(TokenCounter.Token token) {
		hideTokenCounter.RemoveToken(token);
		DetermineVisibility();
	}

	public void SetVisible(bool visible) {
		this.visible = visible;
		DetermineVisibility();
	}

	/// <summary>
	/// Only ever closes: the panel stays as it is when visible with no tokens held, or while an
	/// item is being added; every other case closes it.
	/// </summary>
	private void DetermineVisibility() {
		if ((visible && hideTokenCounter.Empty) || animatingAddingItem) {
		} else {
			CloseInventory();
		}
	}

	private void OnRunDialogueStarted() {
		// Only dialogues that pause the game take a token, and the token is kept so the end
		// handler can return it.
		if(!DialogueManager.instance.DialogueNotPausingGame) {
			dialogueHideCounter = AddHideCounter();
			CloseInventory();	
		}
	}
	
	private void OnRunDialogueEnded() {
		// A dialogue that did not pause the game took no token, so there is nothing to remove.
		if (dialogueHideCounter != null) {
			
			RemoveHideCounter(dialogueHideCounter);
			
		}
		dialogueHideCounter = null;
	}

	private void OnRunConversationStarted() {
		conversationHideCounter = AddHideCounter();
		CloseInventory();
	}

	private void OnRunConversationEnded() {
		RemoveHideCounter(conversationHideCounter);
		DetermineVisibility();
	}

	/// <summary>
	/// Destroys and clears every existing entry, then re-adds each item with firstTime false, so a
	/// rebuild never plays the add animation.
	/// </summary>
	private void OnInventoryChanged (Inventory inventory) {
		// clear gui items
		for (int i = guiItems.Count - 1; i >= 0; i--) {
			Destroy(guiItems[i].gameObject);
		}
		guiItems.Clear();
		if (headObject != null) {
			Destroy(headObject);
		}
		// cycle through items and add gui items
		for (int i = 0; i < inventory.items.Count; i++) {
			OnItemAdded(inventory.items[i], false, inventory);
		}
	}

	/// <summary>
	/// Ignores other inventories and items without a sprite. A first-time add starts the animated
	/// path; a plain add creates the entry at once and returns any dialogue or conversation hide
	/// tokens.
	/// </summary>
	private void OnItemAdded(InventoryItem item, bool firstTime, Inventory inventory) {

		if(inventory == InventoryManager.instance.currentInventory) {

			if(item.sprite == null) {
				return;
			}

			// dead head is an exception
			if (item.nameLocalisationKey == deadHeadKey) {
			
				// Only one head object is tracked; adding it replaces the headObject reference.
				headObject = NGUITools.AddChild(grid.gameObject, deadHeadItem.gameObject);
				headObject.name = item.nameLocalisationKey;

				grid.repositionNow = true;

				return;		
			
			}

			if(firstTime) {
				animatingAddingItem = true;
				StartCoroutine(AnimateItemAdded(item));
			} else {
				AddGUIItem(item);

				if(dialogueHideCounter != null) {
					RemoveHideCounter(dialogueHideCounter);
				}

				if(conversationHideCounter != null) {
					RemoveHideCounter(conversationHideCounter);
				}
			}
		}
	}
	
	/// <summary>
	/// Holds touch and NGUI input tokens for the whole sequence so no input reaches the game
	/// mid-animation, and releases both at the end.
	/// </summary>
	private IEnumerator AnimateItemAdded(InventoryItem item) {
		TokenCounter.Token disableTouchToken = TouchManager.instance.disabledTokenCounter.AddToken();
		TokenCounter.Token disableNguiInputToken = NguiInputDisabler.instance.disableCounter.AddToken();

		//scale inventory
		if(positioner.AnimateToEndPosition(tweenCurveInNewItem, 1)) {
			yield return new WaitForSeconds(tweenCurveInNewItem.lastTime());
		}

		//play sounds
		if(item.addClip != null) {
			NGUITools.PlaySound(item.addClip, item.addClipVolume);
		}

		//scale new item
		InventoryGUIItem guiItem = AddGUIItem(item);
		guiItem.PlayTween(guiItem.addToInventoryScaleCurve);

		//wait
		yield return new WaitForSeconds(newItemStayDuration);

		//scale inventory back down
		if(!isInspectOpen) {
			positioner.AnimateToStartPosition(tweenCurveOutNewItem);
			yield return new WaitForSeconds(tweenCurveOutNewItem.lastTime());
			opened = false;
		}

		TouchManager.instance.disabledTokenCounter.RemoveToken(disableTouchToken);
		NguiInputDisabler.instance.disableCounter.RemoveToken(disableNguiInputToken);

		animatingAddingItem = false;
	}

	/// <summary>
	/// Creates a grid child named by the item's key and sets it up. repositionNow makes the UIGrid
	/// lay out its children again.
	/// </summary>
	private InventoryGUIItem AddGUIItem(InventoryItem item) {
		GameObject itemObject = NGUITools.AddChild (grid.gameObject, guiItemPrefab.gameObject);
		itemObject.name = item.nameLocalisationKey;

		InventoryGUIItem guiItem = itemObject.GetComponent<InventoryGUIItem>();

		guiItem.Setup(item, this);

		guiItems.Add(guiItem);

		grid.repositionNow = true;

		return guiItem;
	}

	private void OnItemRemoved(InventoryItem item, Inventory inventory) {

		if(inventory == InventoryManager.instance.currentInventory) {


			if(item.sprite == null) {
				return;
			}

			// dead head an exception
			if (item.nameLocalisationKey == deadHeadKey) {
				if (headObject != null) {
					Destroy(headObject.gameObject);
				}
				grid.repositionNow = true;
				return;
			}

			// Expects a matching entry for every removed item that has a sprite; with none found,
			// Find returns null and the transform access throws.
			InventoryGUIItem guiItem = guiItems.Find(i => i.item == item);

			guiItems.Remove(guiItem);
			// Unparenting at once takes the item out of the grid before the deferred Destroy, so
			// the reposition no longer counts it.
			guiItem.transform.SetParent(null);
			Destroy(guiItem.gameObject);

			grid.repositionNow = true;

			// Closes the inspector if it shows the removed item; otherwise an open panel re-runs
			// its opening tween, and a closed one only has its end position refreshed.
			if(IsInspectOpen && inspectGUI.CurrentItem == item) {
				CloseItemInspector();
			} else if (opened){
				positioner.AnimateToEndPosition(tweenCurveInNewItem);
			} else {
				positioner.UpdateTweenEndPosition();
			}
		}
	}
	
	void OnDestroy() {
		InventoryManager.instance.OnItemAdded -= OnItemAdded;
		InventoryManager.instance.OnItemRemoved -= OnItemRemoved;
	}

	/// <summary>
	/// Example: a cellWidth of 100 moves the grid by (-250, 50), makes cells 200 by 200, and halves
	/// maxPerLine with integer division, so 5 becomes 2.
	/// </summary>
	void SetupForMobile() {
		//set up x, y etc
		float cellWidth = grid.cellWidth;
		grid.transform.Translate(new Vector3(-2.5f * cellWidth, 0.5f * cellWidth, 0));
		cellWidth *= 2;
		grid.cellWidth = cellWidth;
		grid.cellHeight = cellWidth;
		grid.maxPerLine = grid.maxPerLine / 2;
	}

	public void OpenInventory() {
		// Refuses to open while hidden by the flag or by any token.
		if(!visible || !hideTokenCounter.Empty) {
			return;
		}

		if(onInventoryOpen != null) {
			onInventoryOpen();
		}

		opened = true;
		positioner.AnimateToEndPosition(tweenCurveIn);
	}

	public void CloseInventory() {
		// Ignored when already closed or while an item is being added; closing also ends inspect
		// mode.
		if(!opened || animatingAddingItem) {
			return;
		}

		if(onInventoryClose != null) {
			onInventoryClose();
		}

		opened = false;
		isInspectOpen = false;
		positioner.AnimateToStartPosition(tweenCurveOut);
	}

	/// <summary>
	/// The slide animation runs only on the first call; later calls just refresh the inspector's
	/// content. opened is left unchanged.
	/// </summary>
	public void OpenItemInspector(InventoryItem item) {
		if(!isInspectOpen) {
			isInspectOpen = true;
			positioner.AnimateToEndPosition(tweenCurveIn);
		}

		inspectGUI.UpdateUIForItem(item);
	}

	/// <summary>
	/// Closing the inspector closes the whole panel, and only when the inspector is open.
	/// </summary>
	public void CloseItemInspector() {
		if(isInspectOpen) {
			CloseInventory();
		}
	}

	public void RecalculateGrid() {
		grid.repositionNow = true;
	}

	/// <summary>
	/// Input-disabled presses are dropped before the sound plays.
	/// </summary>
	public void OnButtonPressed() {
		if(TouchManager.instance.InputDisabled) {
			return;
		}

		NGUITools.PlaySound(opencloseClip);

		if(opened) {
			CloseInventory();
		} else {
			OpenInventory();
		}
	}
	
	public void GUIItemSelected() {
		if(onItemSelected != null) {
			onItemSelected();
		}
	}
	
	/// <summary>
	/// Only the newest placeholder is kept, so DestroyDummyAfterDrag removes just that one.
	/// </summary>
	public GameObject CreateItemDummyOnDrag(Transform draggedItem) {
		dummyItemPlaceholder = NGUITools.AddChild(null, dummyItemPrefab);

		dummyItemPlaceholder.name = draggedItem.name;

		grid.repositionNow = true;

		return dummyItemPlaceholder;
	}

	public void CloseInventoryOnDragOutside() {
		// Stopping by name first means at most one detector runs; a new call restarts it.
		StopCoroutine("DetectDragOutsideInventory");
		StartCoroutine("DetectDragOutsideInventory");
	}

	/// <summary>
	/// Checks once per frame. The loop ends when the button is released or the pointer leaves
	/// guiMask, and only leaving closes the panel.
	/// </summary>
	private IEnumerator DetectDragOutsideInventory() {
		bool dragging = true;

		while(dragging) {
			dragging = Input.GetMouseButton(0);
			Ray pickRay = uiCamera.cachedCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits3d = Physics.RaycastAll(pickRay, float.PositiveInfinity, guiMask);
			if(hits3d.Length == 0) { 
				dragging = false;
				CloseInventory();
			} 

			yield return 0;
		}
	}

	public void CloseInventoryOnOutside() {
		StopCoroutine("DetectOutsideInventory");
		StartCoroutine("DetectOutsideInventory");
	}

	/// <summary>
	/// Unlike the drag version, this runs until the pointer leaves guiMask, however long that
	/// takes.
	/// </summary>
	private IEnumerator DetectOutsideInventory() {
		bool moving = true;

		while(moving) {

			Ray pickRay = uiCamera.cachedCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits3d = Physics.RaycastAll(pickRay, float.PositiveInfinity, guiMask);
			if(hits3d.Length == 0) { 
				CloseInventory(); //close inventory
				moving = false;
			} 

			yield return 0;
		}
	}
	
	public void DestroyDummyAfterDrag() {
		
		Destroy(dummyItemPlaceholder);
		grid.repositionNow = true;
		
	}

	/// <summary>
	/// tokens[0] is the flag written by GetSerialisedString; restoring it through SetVisible closes
	/// an open panel when the flag is false.
	/// </summary>
	protected override void DeserialiseTokens (string[] tokens) {
		SetVisible(SerialisationUtility.DeserialiseBool(tokens[0]));
	}

	public override string GetSerialisedString () {
		return SerialisationUtility.Serialise(visible);
	}

	public override bool IsSingleInstance {
		get{
			return true;
		}
	}
	
}

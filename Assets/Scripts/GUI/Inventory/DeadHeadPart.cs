/*
 * Makes one part of the dead head draggable, shows a different sprite for each mount point it sits
 * on, and keeps mount ownership in step with InventoryGUIDeadHeadPanel. The trigger callbacks
 * remember which claimable mount point the part is over. Drag start releases the current mount and
 * switches to the dragged sprite. Release then snaps the part to that mount, returns it to its
 * starting mount, or leaves it dragged. Mount swaps the visible sprite, the active collider and
 * the panel depth using the matching mapping entry.
 */
using UnityEngine;
using System.Linq;

public class DeadHeadPart : UIDragDropItem {

	private const string mountTag = "DeadHeadMountPoint";
	public const string draggedName = "Dragged";
	private Transform mountPoint;

	/// <summary>
	/// Holds either the name of the mount the part sits on or draggedName while it sits on none;
	/// CorrectlyMounted compares it against correctMappings.
	/// </summary>
	public string MountedTo = draggedName;
	// mapping between mount points and dead head sprites/depths
	public MountSpriteMapping[] mappings;
	public string[] correctMappings; //mount points

	[System.Serializable]
	public class MountSpriteMapping {
		public UI2DSprite sprite;
		public string mountName;
		public Dialogue[] dialogueOnPlacement;
		public int depth;
	}

	private UI2DSprite currentSprite;
	private MountSpriteMapping currentMapping;

	private UIPanel partPanel;

	private int defaultDepth; // before dragging

	private Vector3 dragStartPosition;
	private string dragStartMount;

	private Collider activeCollider;

	void Awake() {
		partPanel = GetComponent<UIPanel>();
	}

	protected override void Start() {
		base.Start();
	}

	/// <summary>
	/// True when MountedTo equals any entry in correctMappings. An empty array, or a part still in
	/// the dragged state (unless draggedName is listed), gives false.
	/// </summary>
	public bool CorrectlyMounted {
		get {
			foreach (string mapping in correctMappings) {
				if (mapping == MountedTo) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Only a mount the panel still reports as claimable is recorded, so an occupied mount under
	/// the part is not remembered here.
	/// </summary>
	void OnTriggerStay(Collider collider) {
		if (collider.CompareTag (mountTag) 
			&& InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint(collider.name) ) {
			mountPoint = collider.transform;
		}
	}

	/// <summary>
	/// Clears the stored mount on leaving any mount-tagged collider, not only the one that was
	/// stored.
	/// </summary>
	void OnTriggerExit(Collider collider) {
		if (collider.CompareTag (mountTag)) {
			mountPoint = null;
		}
	}

	/// <summary>
	/// First throws if no mapping has this mountName, so every name passed in, draggedName
	/// included, needs an entry in mappings. The previous sprite and collider are switched off
	/// before the new ones are switched on, so only the current sprite is visible and hit-tested.
	/// </summary>
	public void Mount (string mountName) {

		if (currentSprite != null) {
			currentSprite.enabled = false;
		}

		currentMapping = mappings.First(m => m.mountName == mountName);
		currentSprite = currentMapping.sprite;

		// make sprite visible
		currentSprite.enabled = true;

		if (activeCollider != null) {
			activeCollider.enabled = false;	
		}

		MountedTo = mountName;
		// Fetches the panel here as well, in case Mount runs while partPanel is still unset.
		if (partPanel == null) {
			partPanel = GetComponent<UIPanel>();
		} 
		// The mapping's depth sets draw order; on drag start it replaces the depth of 30 set just
		// before.
		partPanel.depth = currentMapping.depth;
		activeCollider = currentSprite.GetComponent<Collider>();
		activeCollider.enabled = true;
	}

	/// <summary>
	/// Records the starting mount so a failed drop can restore it, and releases a real mount so
	/// other parts can claim it while this one moves.
	/// </summary>
	protected override void OnDragDropStart()
	{
		dragStartMount = MountedTo;

		if (MountedTo != draggedName) {
			InventoryGUIDeadHeadPanel.instance.ReleaseMountPoint(MountedTo);
			InventoryGUIDeadHeadPanel.instance.takeSound.PlaySound();
		}

		dragStartPosition = transform.position;

		partPanel.depth = 30;
		MountedTo = draggedName;

		base.OnDragDropStart();

		Mount (draggedName);
	}

	protected override void OnDragDropRelease(GameObject surface) 
	{
		// Three outcomes: over a claimable mount it snaps there, claims it and runs a placement
		// line; over a mount that can't be claimed it returns to where the drag began; over no
		// mount it keeps the dragged sprite.
		base.OnDragDropRelease(surface);

		// snap to mount point if we're over it
		if (mountPoint != null 
			&& InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint(mountPoint.name)) {

			transform.position = mountPoint.position;
			Mount (mountPoint.name);

			InventoryGUIDeadHeadPanel.instance.ClaimMountPoint(mountPoint.name);
			InventoryGUIDeadHeadPanel.instance.putSound.PlaySound();

			// Random.Range with ints excludes the upper bound, so this picks a uniform index; the
			// mapping needs at least one dialogue.
			Dialogue dialogue = currentMapping.dialogueOnPlacement[
				Random.Range (0, currentMapping.dialogueOnPlacement.Length)];

			CharacterManager.instance.interactiveCharacter.RunDialogue(dialogue);

		} else if (mountPoint != null) {
			// move back to initial point
			transform.position = dragStartPosition;
			// Re-mounts and re-claims the mount released at drag start.
			Mount (dragStartMount);
			InventoryGUIDeadHeadPanel.instance.ClaimMountPoint(dragStartMount);
			InventoryGUIDeadHeadPanel.instance.putSound.PlaySound();

		} else {
			// go back to dragged mount
			Mount (draggedName);
		}

	}

}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panel where the dead head is put together: the parts given are dragged onto its mount points, one part a point.
/// The head is correctly assembled when every part is there and on a point it belongs to.
/// </summary>
public class InventoryGUIDeadHeadPanel : MonoBehaviour {

	public GameObject panel;
	public DeadHeadPart[] parts;
	public SoundSource takeSound;
	public SoundSource putSound;

	/// <summary>
	/// Names of the mount points holding a part. draggedName is never stored.
	/// </summary>
	HashSet<string> claimedMountPoints = new HashSet<string>();

	public static InventoryGUIDeadHeadPanel instance { get; private set; }

	public event System.Action onClose;

	void Awake() {
		instance = this;
	}

	public bool HasAllParts {
		// A part counts as given when its object is active, and GiveBodyPart is what activates it.
		get { return System.Array.TrueForAll(parts, p => p.gameObject.activeSelf); }
	}

	public bool CorrectlyAssembled {
		get { return HasAllParts && System.Array.TrueForAll(parts, p => p.CorrectlyMounted); }
	}

	public bool HasBodyPart(int index) {
		// index must be within parts.
		return parts[index].gameObject.activeSelf;
	}

	public void GiveBodyPart(int index) {
		parts[index].gameObject.SetActive(true);
	}

	public bool CanClaimMountPoint(string mountPoint) {
		// False for draggedName, so a part still being dragged never claims a point.
		return mountPoint != DeadHeadPart.draggedName && !claimedMountPoints.Contains(mountPoint);
	}

	public void ClaimMountPoint(string mountPoint) {
		if (mountPoint != DeadHeadPart.draggedName) {
			claimedMountPoints.Add(mountPoint);
		}
	}

	public void ReleaseMountPoint(string mountPoint) {
		// Releasing a point that was never claimed does nothing.
		claimedMountPoints.Remove(mountPoint);
	}

	public void Open() {
		panel.SetActive(true);
	}

	public void Close() {
		panel.SetActive(false);
		// Raised on every Close, even if the panel was already closed.
		if (onClose != null) {
			onClose();
		}
	}
}

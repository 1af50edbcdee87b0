using System.Collections;
using UnityEngine;

/// <summary>
/// Slides the inventory ("InventorySlide") open, one slotOffset further for each item it shows, and closed again,
/// along the given curves.
/// </summary>
public class InventoryGUIPositioner : MonoBehaviour {

	/// <summary>
	/// Each counted slot moves the end position this far. With 4 items the end is (-600,0,0) from
	/// the start.
	/// </summary>
	public Vector3 slotOffset = new Vector3(-150f, 0f, 0f);

	Transform slide;
	Vector3 startPosition;
	Vector3 endPosition;

	void Awake() {
		slide = transform.Find("InventorySlide");
		// The closed position is taken from the slide's position at Awake.
		startPosition = slide.localPosition;
		endPosition = startPosition;
	}

	Vector3 EndPosition(int extraSlots) {
		Inventory inventory = InventoryManager.instance.currentInventory;
		// With no current inventory, 0 items are counted.
		int slots = (inventory != null ? inventory.items.Count : 0) + extraSlots;
		return startPosition + slotOffset * slots;
	}

	/// <summary>
	/// Slides open for the items and the extra slots; false if it is there already.
	/// </summary>
	public bool AnimateToEndPosition(AnimationCurve curve, int extraSlots = 0) {
		endPosition = EndPosition(extraSlots);
		// Returns false so that callers skip waiting for an animation that does not run.
		if (slide.localPosition == endPosition) {
			return false;
		}
		SlideTo(endPosition, curve);
		return true;
	}

	public void AnimateToStartPosition(AnimationCurve curve) {
		SlideTo(startPosition, curve);
	}

	/// <summary>
	/// Where the slide opens to, after the items changed while it was closed.
	/// </summary>
	public void UpdateTweenEndPosition() {
		// Only stores the target; the slide does not move.
		endPosition = EndPosition(0);
	}

	void SlideTo(Vector3 target, AnimationCurve curve) {
		// A new slide replaces one in progress and starts from the current position, so there is
		// no jump.
		StopAllCoroutines();
		StartCoroutine(Slide(slide.localPosition, target, curve));
	}

	IEnumerator Slide(Vector3 from, Vector3 to, AnimationCurve curve) {
		float length = curve.lastTime();
		yield return StartCoroutine(pTween.To(length, t => slide.localPosition = Vector3.Lerp(from, to, curve.Evaluate(t * length))));
	}
}

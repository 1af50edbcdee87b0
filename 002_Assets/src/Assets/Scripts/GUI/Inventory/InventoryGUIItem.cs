using UnityEngine;

/// <summary>
/// One item in the inventory slide: shows the item's sprite and plays its scale tweens.
/// </summary>
public class InventoryGUIItem : MonoBehaviour {

	public AnimationCurve addToInventoryScaleCurve;

	public InventoryItem item { get; private set; }

	public void Setup(InventoryItem item, InventoryGUI gui) {
		this.item = item;
		UI2DSprite sprite = GetComponentInChildren<UI2DSprite>();
		if (sprite != null) {
			sprite.sprite2D = item.sprite;
		}
	}

	/// <summary>
	/// Scales the item by the curve over the curve's length.
	/// </summary>
	public void PlayTween(AnimationCurve curve) {
		Vector3 scale = transform.localScale;
		float length = curve.lastTime();
		StartCoroutine(pTween.To(length, t => transform.localScale = scale * curve.Evaluate(t * length)));
	}
}

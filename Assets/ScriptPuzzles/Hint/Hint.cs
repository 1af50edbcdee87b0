using UnityEngine;
using System.Collections;

/// <summary>
/// Hint - shows a hint widget in the GUI over the position of this object, fading it in and out
/// </summary>

public class Hint : SerialisationBehaviour
{
	// Fade curves
	public AnimationCurve fadeCurveIn;
	public AnimationCurve fadeCurveOut;

	// Hint widget prefabs
	public UIWidget hintPrefabTouch;
	public UIWidget hintPrefabMouse;

	// Optional placement in GUI space instead of over this object
	public bool placeInGuiSpace;
	public bool topAnchoredInGUISpace;
	public bool topCenteredInGUISpace;
	public Vector2 positionInGuiSpace;

	// If true, hide the inventory while the hint is shown
	public bool hideInventory;

	private UIWidget widget;
	private bool activated;
	private float guiHeight;
	private Camera camera;
	private Camera guiCamera;
	private TokenCounter.Token inventoryHideToken;

	public bool Activated
	{
		get { return activated; }
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(transform.position, 0.1f);
	}

	// On start
	public override void Start()
	{
		base.Start();

		// Re-activate if the hint was active when saved
		if (activated)
			Activate();
	}

	// Create the hint widget and fade it in
	public void Activate()
	{
		// Get the GUI root
		GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
		// The GUI height comes from the UIRoot's manual height; the width follows from the GUI
		// camera aspect.
		guiHeight = uiRoot.GetComponent<UIRoot>().manualHeight;

		// Create the widget
		if (widget != null)
			Destroy(widget.gameObject);
		// Any earlier widget is destroyed first, so repeated activation leaves only one.
		GameObject hintObject = NGUITools.AddChild(uiRoot, hintPrefabMouse.gameObject);
		widget = hintObject.GetComponent<UIWidget>();
		widget.gameObject.layer = 20;

		// Get cameras
		camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		guiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

		// Add hide inventory counter
		if (hideInventory)
			inventoryHideToken = InventoryGUI.instance.AddHideCounter();

		activated = true;

		UpdateScreenPos();
		// Stopping running coroutines keeps a pending fade-out from overriding the fade-in.
		StopAllCoroutines();
		StartCoroutine(Fade(fadeCurveIn));
	}

	// Position the widget in GUI space
	void UpdateScreenPos()
	{
		// Viewport position of this object
		Vector3 viewportPos = camera.WorldToViewportPoint(transform.position);

		Vector2 screenPos = new Vector2();
		// Maps viewport coordinates into the camera's rect, still as 0..1 screen fractions.
		screenPos.x = camera.rect.x + camera.rect.width * viewportPos.x;
		screenPos.y = camera.rect.y + camera.rect.height * viewportPos.y;

		// GUI dimensions
		float guiAspect = guiCamera.aspect;
		float guiWidth = guiHeight * guiAspect;

		Vector3 guiPos = new Vector3();
		// Recentres on the GUI origin: a height of 720 at 16:9 gives a width of 1280, so x = 0.5
		// maps to 0 and x = 1 maps to 640.
		guiPos.x = screenPos.x * guiWidth - guiWidth * 0.5f;
		guiPos.y = screenPos.y * guiHeight - guiHeight * 0.5f;

		if (placeInGuiSpace)
		{
			// Fixed placement replaces the followed position; x counts from the left edge unless
			// top-centred, which pins x to 0.
			guiPos.x = positionInGuiSpace.x - guiWidth * 0.5f;

			if (topCenteredInGUISpace)
				guiPos.x = 0f;

			if (!topAnchoredInGUISpace)
				guiPos.y = positionInGuiSpace.y - guiHeight * 0.5f;

			// When top anchored, y is an offset from the top edge, so negative values move the
			// widget down.
			if (topAnchoredInGUISpace)
				guiPos.y = positionInGuiSpace.y + guiHeight * 0.5f;
		}

		widget.transform.localPosition = guiPos;
	}

	// Fade the hint out
	public void Deactivate()
	{
		// Remove our hide inventory counter
		if (hideInventory)
			InventoryGUI.instance.RemoveHideCounter(inventoryHideToken);

		// The widget is kept so it can fade out; a later Activate replaces it.
		activated = false;
		StopAllCoroutines();
		StartCoroutine(Fade(fadeCurveOut));
	}

	IEnumerator Fade(AnimationCurve curve)
	{
		yield return StartCoroutine(pTween.To(curve.lastTime(), 0f, curve.lastTime(), t =>
		{
			widget.alpha = curve.Evaluate(t);
		}));
	}

	#region Serialisation

	protected override void DeserialiseTokens(string[] tokens)
	{
		// Only activated is saved; Start re-activates a hint restored as active.
		activated = SerialisationUtility.DeserialiseBool(tokens[0]);
	}

	public override string GetSerialisedString()
	{
		return SerialisationUtility.Serialise(activated);
	}

	public override bool IsSingleInstance
	{
		get { return false; }
	}

	#endregion
}

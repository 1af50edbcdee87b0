using UnityEngine;

// Vignette scaling
// Takes a 16:9 sprite and scales it to fit any aspect size
[ExecuteInEditMode()]
public class VignetteScaling : MonoBehaviour
{
	private float aspectWidth = 16;
	private float aspectHeight = 9;
	
	private Vector3 startScale;
	private bool hasRunOnce;

	/// <summary>
	/// hasRunOnce stops a second Start in edit mode from saving an already reduced scale as the
	/// original.
	/// </summary>
	void Start()
	{
		// If already ran, then return
		if (hasRunOnce) return;

		// Save down our current scale
		startScale = transform.localScale;

		// Run code
		FixAspect();
		
		// Used for when code is in editor
		hasRunOnce=true;
	}
	
	void Update()
	{
		// Runs every frame so resolution changes are followed, in edit mode too.
		FixAspect();
	}

	// Tweak the vignette so it looks sexy
	// Can be run at any time
	void FixAspect()
	{
		// 16:9
		float shaderAspect = aspectWidth / aspectHeight;
		
		// Current screen aspect
		float screenAspect = (float)Screen.width / (float)Screen.height;
		
		// If aspect ratios approximately the same
		if (Mathf.Approximately(shaderAspect, screenAspect))
		{
			// Restore original scale
			transform.localScale = startScale;
		}
		else if (screenAspect < shaderAspect)
		{
			// The screen is SKINNIER than the shader aspect ratio
			// Reduce scale so that the screen fits inside the shader
			float reduceAmount = screenAspect/shaderAspect;
			// A 4:3 screen gives 1.333 / 1.778 = 0.75 of the saved scale; screens wider than 16:9
			// keep their current scale.
			transform.localScale = startScale * reduceAmount;
		}
	}
}

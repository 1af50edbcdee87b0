using UnityEngine;

/// <summary>
/// Progress bar - put on a parent empty game object
/// Child is a sprite
/// </summary>

public class SpriteProgressBar : MonoBehaviour {
	
	public Transform barPivot; // Child transform of the main game object
	private Vector3 startScale;
	
	/// <summary>
	/// Start captures the full-width scale before zeroing it; a SetProgress call before Start works
	/// from a zero scale.
	/// </summary>
	void Start () {
		
		// Store scale
		startScale = barPivot.localScale;
		
		// Set to 0
		SetProgress(0);
	}
	
	public void SetProgress(float progress)
	{
		// Stretch our child pivot local
		Vector3 newScale = startScale;
		// Lerp clamps progress to 0..1, so 0.5 with a start width of 4 gives 2; y and z keep their
		// start values.
		newScale.x = Mathf.Lerp(0,startScale.x,progress);
		barPivot.localScale = newScale;
	}
	
}

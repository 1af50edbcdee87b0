using UnityEngine;

public class PopupPuzzleExitButton : MonoBehaviour {
	public PolygonCollider2D exitCollider;
	public PopupPuzzle popupPuzzle;

	// Use this for initialization
	void Start () {
		// This overwrites any collider assigned in the inspector.
		exitCollider = this.GetComponent<PolygonCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void HidePuzzle(){
		popupPuzzle.visible = false;
		popupPuzzle.setPuzzleVisibility();
	}
	
	public void OnTouchEnd(OnTapData data)
	{
		HidePuzzle();
	}
}

using UnityEngine;

/// <summary>
/// Popup puzzle.
/// 
/// script to turn on/off corresponding puzzle popup object
/// </summary>
public class PopupPuzzle : MonoBehaviour {
	public bool visible;
	public bool completed;
	//allows access to the popup object's non-boxcollider components
	public Transform[] childObject;
	//allows access to the popup object's boxcollider components cause its a pain
	public BoxCollider2D[] puzzleBoxColliders;
	//additional Interaction scripts if the puzzle has multiple sections you don't want to disable
	//until the entire puzzle is completed
	public Interaction[] interactionsToDisable;
	public Interaction[] exceptions;
	public PopupPuzzleExitButton exitCollider;
	private SpriteRenderer backgroundRenderer;
	private PauseMenuController pauseMenu;
	private Transform mainCamera;

	//public variable to use for debugs and seeing if its a popup or not
	public bool isPopup = true;

	private Color backgroundColor = new Color(0f, 0f, 0f, 0.3f);

	// Use this for initialization
	void Start () {
		setPuzzleVisibility();
	}

	//initialized a lot of the necessary components
	void Awake(){
		// These objects are found by name and must exist in the scene, or Awake throws.
		mainCamera = GameObject.Find("Main Camera").GetComponent<Transform>();
		pauseMenu = GameObject.Find("UI Root/PauseMenu").GetComponent<PauseMenuController>();
		// This list includes the popup's own transform, so hiding also deactivates this
		// GameObject.
		childObject = this.transform.GetComponentsInChildren<Transform>();
		puzzleBoxColliders = this.GetComponentsInChildren<BoxCollider2D>();
		interactionsToDisable = GameObject.Find("Interactions").GetComponentsInChildren<Interaction>();
	}

	// Update is called once per frame
	void Update () {
		// While the pause menu is open, this hides the popup again every frame.
		if(pauseMenu.opened){
			visible = false;
			if(isPopup)
				setPuzzleVisibility();
		}
	}

	public void setPuzzleVisibility(){
		// Once completed, the popup is never moved or shown again by this method.
		if(!completed && isPopup){
			if(visible == true){
				// The popup keeps its own z so its depth ordering does not change.
				this.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, this.transform.position.z);
			} else{
				// When hidden, the popup is parked at x = 200, away from the camera.
				this.transform.position = new Vector3(200f, 0f, this.transform.position.z);
			}

			exitCollider.exitCollider.enabled = visible;

			foreach (Transform c in childObject){
				c.gameObject.SetActive(visible);
			}
			foreach (BoxCollider2D bc in puzzleBoxColliders){
				bc.enabled = visible;
			}

			// Scene interactions get the opposite flag to the popup; exceptions get the same flag.
			foreach (Interaction i in interactionsToDisable){
				i.SetPuzzle(!visible);
				i.CheckClickable();
			}

			if(exceptions != null){
				foreach (Interaction e in exceptions){
					e.SetPuzzle(visible);
					e.CheckClickable();
				}
			}
		}

	}
	//if popup puzzle then disables all popup components upon solving the puzzle, otherwise it doesn't matter, should be able to solve before entering
	public void puzzleComplete(){
		// Set first so that later setPuzzleVisibility calls do nothing. This path hides the popup
		// without moving it.
		completed = true;
		visible = false;
		if(isPopup){
			exitCollider.exitCollider.enabled = visible;

			foreach (Transform c in childObject){
				c.gameObject.SetActive(visible);
			}
			foreach (BoxCollider2D bc in puzzleBoxColliders){
				bc.enabled = visible;
			}

			foreach (Interaction i in interactionsToDisable){
				i.SetPuzzle(!visible);
				i.CheckClickable();
			}

			if(exceptions != null){
				foreach (Interaction e in exceptions){
					e.SetPuzzle(visible);
					e.CheckClickable();
				}
			}
		}
		Debug.Log("puzzle COMPLETE");
	}
}

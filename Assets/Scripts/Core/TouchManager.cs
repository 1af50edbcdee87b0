using UnityEngine;

/// <summary>
/// The player's taps. Unless input is disabled (switched off, or a disable token held), a press picks the enabled 2-D
/// collider under the pointer nearest the camera and sends it OnTouchStart, the release sends OnTouchEnd, each with an
/// OnTapData. A tap on the walkable floor walks the interactive character there (a double tap runs); a tap on nothing
/// shows where all the hotspots are; a tap while a dialogue runs moves it on to its next sentence. Taps on the GUI
/// are the GUI's.
/// </summary>
public class TouchManager : MonoBehaviour
{
	const float doubleTapThreshold = 0.4f;

	public readonly TokenCounter disabledTokenCounter = new TokenCounter();

	public static TouchManager instance { get; private set; }

	public bool inputEnabled { get; set; }

	public bool InputDisabled
	{
		// Input is off while inputEnabled is false or any disable token is held.
		get { return !inputEnabled || !disabledTokenCounter.Empty; }
	}

	/// <summary>
	/// The object the latest press picked.
	/// </summary>
	public Transform lastPickedObject { get; private set; }

	float lastFloorTapTime = float.NegativeInfinity;
	bool pressOnGUI;

	void Awake()
	{
		instance = this;
		inputEnabled = true;
	}

	void Update()
	{
		if (InputDisabled)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			// Whether the press fell on the GUI is kept for the release, so a press on the GUI is
			// not sent to the world when it is released.
			pressOnGUI = UICamera.hoveredObject != null;
		}

		if (Input.GetMouseButtonDown(0) && !pressOnGUI)
		{
			OnTapData data = TapData();
			Collider2D picked = Pick(data.worldPosition);
			if (picked != null)
			{
				picked.SendMessage("OnTouchStart", data, SendMessageOptions.DontRequireReceiver);
			}
		}

		if (Input.GetMouseButtonUp(0) && !pressOnGUI)
		{
			OnTouchEnd(TapData());
		}
	}

	OnTapData TapData()
	{
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		worldPosition.z = 0f;
		return new OnTapData { worldPosition = worldPosition };
	}

	void OnTouchEnd(OnTapData data)
	{
		// While a dialogue runs, a release only moves it on; nothing is picked.
		if (DialogueManager.instance != null && DialogueManager.instance.IsRunningDialouge)
		{
			DialogueManager.instance.Interrupt();
			return;
		}

		// The previous pick is read before Pick replaces it, so a double tap can be told apart.
		Transform previous = lastPickedObject;
		Collider2D picked = Pick(data.worldPosition);
		if (picked == null)
		{
			if (HighlightManager.instance != null)
			{
				HighlightManager.instance.ShowAllInteractHighlights();
			}
			return;
		}

		if (picked.GetComponent<GraphProvider>() != null)
		{
			// A run needs the same floor collider tapped again within 0.4 s of the last floor tap.
			bool running = previous == picked.transform && Time.time - lastFloorTapTime < doubleTapThreshold;
			lastFloorTapTime = Time.time;
			WalkTo(data.worldPosition, running);
		}
		else
		{
			picked.SendMessage("OnTouchEnd", data, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The enabled collider under the point nearest the camera (lowest z); it becomes the last picked object.
	/// </summary>
	Collider2D Pick(Vector2 worldPosition)
	{
		Collider2D picked = null;
		// A zero direction hits only colliders overlapping the point.
		foreach (RaycastHit2D hit in Physics2D.RaycastAll(worldPosition, Vector2.zero))
		{
			// The lowest z wins; on a tie the first hit is kept.
			if (picked == null || hit.collider.transform.position.z < picked.transform.position.z)
			{
				picked = hit.collider;
			}
		}

		if (picked != null)
		{
			lastPickedObject = picked.transform;
		}
		return picked;
	}

	void WalkTo(Vector2 worldPosition, bool running)
	{
		Character character = CharacterManager.instance.interactiveCharacter;
		if (HighlightManager.instance != null)
		{
			HighlightManager.instance.ShowWalkHighlight(worldPosition, running);
		}
		character.stateMachine.RunAction(new MoveToPointCharacterAction(character, worldPosition, true, running));
	}
}

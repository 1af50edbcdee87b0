using UnityEngine;
using System;
using System.Collections.Generic;

// PrefabPopup
// Basically a stupid visual novel text box, with the character postioned 
// (near?) the camera
// Text box has a cover which transitions depending on the action taking place
// Like a visual novel, but with items

[RequireComponent(typeof(BoxCollider2D))]
public class PrefabPopup : SerialisationBehaviour
{
	// Inspect object
	[Serializable]
	public class InspectObject
	{
		public GameObject inspectObject; // Sprite to show when clicked
		public Dialogue dialogue; // Dialogue to display
		public Dialogue subtitles; // Optional subtitles, don't really know how subtitles should even work.
		public bool useSubtitles; // If true, use subtitles
		public bool showSubtitlesFirst = true; // If true, show subtitles first
	}

	// Objects during this inspect, incremented each time clicked if available
	public List<InspectObject> objects = new List<InspectObject>();
	public GameObject currentObject;

	public List<GameObject> sceneObjects = new List<GameObject>();

	/// <summary>
	/// Subtitle lines are spoken by the character found under this name.
	/// </summary>
	private const string subtitclesCharacterName = "Subtitles";

	// Objects private dudes
	private Character subtitlesCharacter;
	private int shownObjectIndex;

	// Renderer
	private SpriteRenderer backgroundRenderer;

	// Callback
	private Action callback;

	// Whether or not the popup is visible
	private bool visible;

	private TokenCounter.Token inventoryHideToken;
	
	// Colour of the box that fades out once a character start speaking
	private Color backgroundColor = new Color(0f, 0f, 0f, 0.3f);
	
	private Character character;
	
	// Subtitles index
	private int subtitlesIndex;

	// Events
	public event Action OnInspectEnded;

	/// <summary>
	/// An editor reset places the popup at z = -10; SetPosition keeps that z when it follows the
	/// camera.
	/// </summary>
	void Reset()
	{
		Vector3 pos = transform.position;
		pos.z = -10;
		transform.position = pos;
	}
	
	void Awake()
	{
	}
	
	// On start
	public override void Start()
	{
		base.Start();


		// Start needs at least one entry in objects, since it reads objects[0].
		currentObject = objects[0].inspectObject;
		currentObject.SetActive(visible);
		
		// Update box collider visibility
		GetComponent<Collider2D>().enabled = visible;
		
		// Create background
		GameObject backgroundObject = new GameObject("InspectBackground");
		
		// Make background child of inspect
		backgroundObject.transform.parent = transform;
		
		// Setup the background transform
		backgroundObject.transform.localPosition = Vector3.forward;
		// The background sits one unit further along z and is scaled 9999 times, so the one-pixel
		// sprite fills the view behind the slides.
		backgroundObject.transform.localScale = Vector3.one*9999;
		
		// Add sprite renderer
		backgroundRenderer = backgroundObject.AddComponent<SpriteRenderer>();
		backgroundRenderer.sprite = Resources.Load<Sprite>("whitePixel");
		backgroundRenderer.enabled = visible;
		backgroundRenderer.sortingLayerName = "InspectedObjects";
		backgroundRenderer.color = backgroundColor;
		// Each prefab is hidden and a clone is parented here; clone indices match objects only
		// while sceneObjects starts empty.
		foreach (var obj in objects)
		{
			obj.inspectObject.SetActive(false);
			sceneObjects.Add((GameObject)Instantiate(obj.inspectObject, transform.position,Quaternion.identity));
			sceneObjects[sceneObjects.Count - 1].transform.parent = transform;
		}

		// Go to our slide if visible
		if (visible)
		{
			// A popup restored as visible takes its own inventory-hide token, just as Activate
			// does.
			inventoryHideToken = InventoryGUI.instance.AddHideCounter();
			
			// Update our position if active
			SetPosition();
			// Go to our slide
			shownObjectIndex--;
			GoToNextSlide();
		}
	}
	
	// Show popup activates the popup, travels to the character and shows the dialogue
	public void Activate(Action callback = null)
	{
		// Set callback and call callback function
		OnInspectEnded -= this.callback;
		this.callback = callback;
		OnInspectEnded += callback;
		// If already visible, return
		if (visible)
			return;
		
		// Make sure we are positioned at the camera
		SetPosition();
		
		// Show ourselves
		visible = true;
		
		// Set slide to show
		shownObjectIndex = 0;
		
		// Update box collider visibility
		GetComponent<Collider2D>().enabled = visible;
		// A fresh activation always restarts from the first clone.
		currentObject = sceneObjects[shownObjectIndex];
		currentObject.SetActive(visible);
		
		// Update background renderer
		backgroundRenderer.enabled = visible;

		// Add hide inventory counter
		inventoryHideToken = InventoryGUI.instance.AddHideCounter();
		
		// Call Message
		SendMessage("OnInspectActivated", SendMessageOptions.DontRequireReceiver);
		
		// Go to the next slide
		GoToNextSlide();
	}
	
	// Setup position based on the current position of the main camera
	void SetPosition()
	{
		// Get main camera
		Vector3 pos = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
		
		// Only transform X and Y
		pos.z = transform.position.z;
		
		// Set position
		transform.position = pos;
	}
	
	// Deactivate - could be called by deactivate character exit
	public void Deactivate()
	{
		visible = false;
		
		// Update box collider visibility
		GetComponent<Collider2D>().enabled = visible;
		
		// Update sprite renderer visibility
		foreach (var obj in sceneObjects)
		{
			obj.SetActive(false);
		}
		
		// Update background renderer
		backgroundRenderer.enabled = visible;
		
		// The stored callback is removed before OnInspectEnded fires, so at the end of the slides
		// it runs once, from GoToNextSlide.
		if (callback!=null)
			OnInspectEnded -= callback;
		
		callback = null;
		
		// Call callback
		if (OnInspectEnded!=null)
			OnInspectEnded();

		// Remove our hide inventory counter
		InventoryGUI.instance.RemoveHideCounter(inventoryHideToken);
	}
	
	// On OnTouchEnd event
	public void OnTouchEnd(OnTapData data)
	{
		GoToNextSlide();
	}

	/// <summary>
	/// Shows the slide at shownObjectIndex; once past the last slide it runs the callback and
	/// closes.
	/// </summary>
	private void GoToNextSlide()
	{
		// Stop if we are over our limit
		if (shownObjectIndex >= objects.Count)
		{
			// Call callback
			if (callback!=null) 
				callback();
			
			// Deactivate, because its the junction box's job to activate and Deactivate
			Deactivate();
			
			// Also exit
			return;
		}

		// Hides the previous clone; slide 0 has none before it.
		if(shownObjectIndex > 0)
		{
			GameObject previousObject = sceneObjects[shownObjectIndex-1];
			if (previousObject != null)
				previousObject.SetActive(false);
		}

		currentObject = sceneObjects[shownObjectIndex];
		
		// Update sprite
		currentObject.SetActive(visible);
		// If it is not 0, then send on inspect change slide
		character = CharacterManager.instance.interactiveCharacter;
		// OnInspectChangeSlide is sent for every slide after the first.
		if (shownObjectIndex!=0)
			SendMessage("OnInspectChangeSlide", SendMessageOptions.DontRequireReceiver);
		
		// Update dialogue - if we have supplied subtitles, then show the normal dialogue first
		if (objects[shownObjectIndex].useSubtitles && Localization.instance.currentLanguage!= "English")
		{
			// Get subtitles character
			subtitlesCharacter = CharacterManager.instance.GetCharacter(subtitclesCharacterName);
			
			// Show subtitles first
			if (objects[shownObjectIndex].showSubtitlesFirst)
				DialogueManager.instance.ShowDialogue(objects[shownObjectIndex].subtitles, subtitlesCharacter, AfterFirstDialogue);
			else
				DialogueManager.instance.ShowDialogue(objects[shownObjectIndex].dialogue, character, AfterFirstDialogue);
			
		}
		else
		{
			// Without subtitles, or in English, the index moves on at once, so the next tap shows
			// the next slide.
			DialogueManager.instance.ShowDialogue(objects[shownObjectIndex].dialogue, character, null);
			
			// Go to next slide
			shownObjectIndex++;
			currentObject.SetActive(visible);
		}
	}
	
	// After first dialogue, show the second, then continue
	private void AfterFirstDialogue()
	{
		// Plays whichever part was not shown first; the index stays on this slide until the first
		// part has finished.
		if (!objects[shownObjectIndex].showSubtitlesFirst)
			DialogueManager.instance.ShowDialogue(objects[shownObjectIndex].subtitles, subtitlesCharacter);
		else
			DialogueManager.instance.ShowDialogue(objects[shownObjectIndex].dialogue, character);
		
		// Go to next slide
		this.currentObject.SetActive(false);
		shownObjectIndex++;
	}

	#region Serialisation
	
	protected override void DeserialiseTokens(string[] tokens)
	{
		// Token order must match GetSerialisedString: visible first, then shownObjectIndex.
		visible = SerialisationUtility.DeserialiseBool(tokens[0]);
		shownObjectIndex = SerialisationUtility.DeserialiseInt(tokens[1]);
	}
	
	public override string GetSerialisedString()
	{
		string serialisationString = SerialisationUtility.Serialise(visible);
		serialisationString += serialisationSeparator;
		serialisationString += SerialisationUtility.Serialise(shownObjectIndex);
		
		return serialisationString;
	}
	
	public override bool IsSingleInstance
	{
		get { return false; }
	}
	
	#endregion
}

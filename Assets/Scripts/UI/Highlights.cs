/*
 * Finds every Interaction in the scene in Awake and builds one transparent TouchPromptCircle for
 * each. The prefab for each circle comes from highlightCategories, chosen by the interaction's
 * Highlight value. These pairs are the lookup table for every later call. Each frame, Update
 * raycasts the mouse to track at most one hovered interaction and plays the hover enter and exit
 * animations. Public methods show a click highlight or a walk or run marker, or reveal all
 * clickable, activated highlights one after another through a coroutine. While any disable token
 * is outstanding, the show methods do nothing and hover is cleared. showingAllHighlights picks
 * between the normal and the show-all variants of the hover animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighlightManager : MonoBehaviour
{
	#region Classes

	/// <summary>
	/// Awake looks entries up by fixed strings, by standardHighlightCategoryName, or by an
	/// interaction's runtime type name, so interactionTypeName must match those strings exactly.
	/// List.Find returns the first match when names repeat. If no entry matches, category is null
	/// and reading its prefab throws.
	/// </summary>
	[Serializable]
	public class HighlightCategory
	{
		public string interactionTypeName;
		public TouchPromptCircle highlightPrefab;
	}

    /// <summary>
    /// A pair of curves that is handed unchanged to TouchPromptCircle.ShowPrompt to drive one kind
    /// of prompt animation.
    /// </summary>
    [Serializable]
    public class HighlightAnimation
    {
		public AnimationCurve scaleCurve;
		public AnimationCurve alphaCurve;
    }

	#endregion

	public TouchPromptCircle walkHighlightPrefab;

	public Sprite walkHighlightSprite;
	public Sprite runHighlightSprite;

	/// <summary>
	/// One instance, created at the end of Awake and reused for every walk or run tap; each new tap
	/// restarts it at the new position.
	/// </summary>
	TouchPromptCircle walkHighlight;

	public AudioClip singleTapClip;
	public float singleTapVolume;

	public string standardHighlightCategoryName;

	/// <summary>
	/// Seconds waited after each highlight the coroutine reveals. With 10 eligible pairs,
	/// onAllHighlightsShown fires after 10 waits, about 0.5 s, because the wait follows the last
	/// highlight too.
	/// </summary>
	public float showAllHighlightsDelay = 0.05f;

	public HighlightAnimation walkAnimation;
    public HighlightAnimation hoverAnimation;
    public HighlightAnimation clickAnimation;
    public HighlightAnimation showAllAnimation;
	public HighlightAnimation hideAllAnimation;
	public HighlightAnimation hideAllHoverAnimation;
	public HighlightAnimation hideAllExitHoverAnimation;

	/// <summary>
	/// True from ShowAllInteractHighlights until HideAllInteractHighlights. Hover enter and exit
	/// use the hideAll* curves while it is set.
	/// </summary>
	bool showingAllHighlights;
	/// <summary>
	/// The single interaction currently treated as hovered, or null for none. Update only starts a
	/// new hover while this is null.
	/// </summary>
	Interaction hoveredInteraction;

	public List<HighlightCategory> highlightCategories = new List<HighlightCategory>();
	
	/// <summary>
	/// Highlights are suppressed while this is not Empty.
	/// </summary>
	TokenCounter hideTokens = new TokenCounter();

	/// <summary>
	/// Filled only in Awake, so interactions that FindObjectsOfType did not return then have no
	/// circle, and lookups for them give null.
	/// </summary>
	List<HighlightPair> interactHighlightPairs = new List<HighlightPair>();

	public bool highlighted;

	/// <summary>
	/// Each token taken here must be handed back through RemoveDisableToken. Highlights stay
	/// suppressed until hideTokens is Empty again.
	/// </summary>
	public TokenCounter.Token AddDisableToken()
	{
		return hideTokens.AddToken();
	}

	public void RemoveDisableToken(TokenCounter.Token token)
	{
		hideTokens.RemoveToken(token);
	}

	/// <summary>
	/// Assigned in Awake, so it is unset before that runs. If several managers exist, the last one
	/// to wake wins.
	/// </summary>
	public static HighlightManager instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Raised only when AnimateShowAllHighlights runs to its end. Stopping the coroutine early
	/// skips it.
	/// </summary>
	public event Action onAllHighlightsShown;

	void Awake()
	{
		instance = this;

		// FindObjectsOfType does not return inactive objects, so interactions on inactive objects
		// get no highlight.
		Interaction[] interactions = (Interaction[])FindObjectsOfType(typeof(Interaction));

		var highlightParent = new GameObject("Highlights").transform;

		foreach (var interaction in interactions)
		{
			// These interactions get no circle at all, and lookups for them return null.
			if(interaction.hideModularHighlight)
				continue;

			// Each Highlight value maps to one category name. The ifs are separate, but an
			// interaction matches only one value, so it gets at most one circle.
			if(interaction.highlight == Interaction.Highlight.SwapView)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "SwapViewInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				// Alpha 0 keeps every circle invisible until a ShowPrompt call animates it.
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}

			if(interaction.highlight == Interaction.Highlight.ExitRight	)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "EnterOtherSceneInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.ExitLeft)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "EnterOtherSceneInteraction_left");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}

			if(interaction.highlight == Interaction.Highlight.ExitUp)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "EnterOtherSceneInteraction_up");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.ExitDown)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "EnterOtherSceneInteraction_down");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}

			if(interaction.highlight == Interaction.Highlight.StairsUp)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "stairs_up");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1, 1, 1, 0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.StairsDown)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "stairs_down");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.Ring)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == standardHighlightCategoryName);
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.Speech)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "SpeakInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.GavinLift)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "GavinLiftInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.GavinPlace)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "GavinPlaceInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
            }
			if(interaction.highlight == Interaction.Highlight.GavinClick)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "SelectGavinInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.Hidden)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "HiddenInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				// Hidden and Aim circles keep the interaction's name with no "Highlight" suffix.
				highlight.gameObject.name = interaction.name;
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.Aim)
			{
				var category = highlightCategories.Find(c => c.interactionTypeName == "AimInteraction");
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name;
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
			if(interaction.highlight == Interaction.Highlight.ClickAndHover)
			{
				// Uses the interaction's runtime type name, which includes its namespace if it has
				// one. If no category matches, the standard category is used.
				var category = highlightCategories.Find(c => c.interactionTypeName == interaction.GetType().ToString());
				// Just in case a type wasn't explicitly defined after a sample type clone.
				if(category == null)
					category = highlightCategories.Find(c => c.interactionTypeName == standardHighlightCategoryName);
				var highlight = Instantiate(category.highlightPrefab) as TouchPromptCircle;
				highlight.gameObject.name = interaction.name + "Highlight";
				highlight.transform.parent = highlightParent;
				var baseSpriteRenderer = highlight.GetSpriteRenderer();
				baseSpriteRenderer.color = new Color(1,1,1,0);
				interactHighlightPairs.Add(new HighlightPair(interaction, highlight));
			}
		}

		walkHighlight = Instantiate(walkHighlightPrefab) as TouchPromptCircle;
		walkHighlight.transform.parent = highlightParent;
	}

	private class HighlightPair
	{
		public Interaction interaction;
		public TouchPromptCircle highlight;

		public HighlightPair(Interaction interaction, TouchPromptCircle highlight)
		{
			this.interaction = interaction;
			this.highlight = highlight;
		}
	}

	/// <summary>
	/// The same circle is reused, with the run or walk sprite swapped in before it is shown at
	/// worldPos.
	/// </summary>
	public void ShowWalkHighlight(Vector2 worldPos, bool isRunning)
	{
		if(!hideTokens.Empty)
			return;

		if(isRunning)
		{
			walkHighlight.ChangeSprite(runHighlightSprite);
		}
		else
		{
			walkHighlight.ChangeSprite(walkHighlightSprite);
		}
		
		walkHighlight.ShowPrompt(worldPos, walkAnimation);
	}
	

	void Update()
	{
		// Clears hover on every frame while input is disabled or tokens are held. When nothing is
		// hovered, DisableHoverInteractHighlight returns at once.
		if((TouchManager.instance != null && TouchManager.instance.InputDisabled) || !hideTokens.Empty)
		{
			instance.DisableHoverInteractHighlight(hoveredInteraction);
			return;
		}

		// Can hover over interact highlight over this point? Show the hover highlight!
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// ray.origin and ray.direction are Vector3 values converted to Vector2, so z is dropped
		// for the 2D cast.
		RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);
		
		bool isStillHovered = false;
		
		// Only the first Interaction hit becomes hovered, and that same hit then counts as still
		// hovered. If A is hovered and the mouse moves onto B alone, this frame un-hovers A and
		// the next frame hovers B.
		foreach(RaycastHit2D hit in hits)
		{
			Interaction interaction = hit.collider.GetComponent<Interaction>();
			if(interaction != null && hoveredInteraction == null)
			{
				ShowHoverInteractHighlight(interaction);
			}
			if(interaction == hoveredInteraction)
				isStillHovered = true;

		}
		if(!isStillHovered)
		{
			DisableHoverInteractHighlight(hoveredInteraction);
		}
	}

	/// <summary>
	/// A zero direction makes the cast a point test. It returns the first collider carrying an
	/// Interaction, whether or not that interaction has a circle or is clickable.
	/// </summary>
	public bool IsPointOverHighlight(Vector3 worldPoint, out Interaction interaction)
	{
		RaycastHit2D[] hits = Physics2D.RaycastAll(worldPoint, Vector2.zero);
		foreach(RaycastHit2D hit in hits)
		{
			interaction = hit.collider.GetComponent<Interaction>();
			if(interaction != null)
			{
				return true;
			}
		}

		interaction = null;
		return false;
	}
	
	/// <summary>
	/// Clearing the hover lets the next Update hover the interaction again. The tap sound plays
	/// even when no circle exists.
	/// </summary>
	public void ShowInteractHighlight(Interaction interaction)
	{
		if(!hideTokens.Empty)
			return;
		var highlight = DetermineHighlightType(interaction);

		if(highlight != null)
			highlight.ShowPrompt(interaction.transform.GetPosition2D(), clickAnimation);

		hoveredInteraction = null;
		PlayTapSound();
	}

	/// <summary>
	/// hoveredInteraction is set even when there is no circle, so Update does not retry the hover
	/// every frame.
	/// </summary>
	public void ShowHoverInteractHighlight(Interaction interaction)
	{
		if(!hideTokens.Empty)
			return;

		var highlight = DetermineHighlightType(interaction);

		hoveredInteraction = interaction;
		if(highlight == null)
			return;
		if(showingAllHighlights)
		{
			highlight.ShowPrompt(interaction.transform.GetPosition2D(), hideAllHoverAnimation);
		}
		else 
		{
			highlight.ShowPrompt(interaction.transform.GetPosition2D(), hoverAnimation);
		}
	}
	
	/// <summary>
	/// The guard checks the stored hover, while the lookup uses the argument. Update always passes
	/// hoveredInteraction.
	/// </summary>
	public void DisableHoverInteractHighlight(Interaction interaction)
	{
		if(hoveredInteraction == null)
			return;
		var highlight = DetermineHighlightType(interaction);

		hoveredInteraction = null;
		if(highlight == null)
			return;
		// During show-all, a dedicated exit curve is played instead of the circle's own hover-exit
		// handling.
		if(showingAllHighlights)
		{
			highlight.ShowPrompt(interaction.transform.GetPosition2D(), hideAllExitHoverAnimation);
		}
		else 
		{
			highlight.OnHoverExitPrompt(interaction.transform.GetPosition2D());
			
		}
	}
	
	TouchPromptCircle DetermineHighlightType(Interaction interaction)
	{
		return GetTouchCircleForInteraction(interaction);
	}

	void PlayTapSound()
	{
		AudioPool.PlayAudio(singleTapClip, Vector3.zero, singleTapVolume, 1, "Default");
	}

	/// <summary>
	/// StopCoroutine with a string only stops coroutines started by name. Starting by name too
	/// means a repeated call restarts the sequence from the first pair instead of running two at
	/// once.
	/// </summary>
	public void ShowAllInteractHighlights()
	{
		if(!hideTokens.Empty)
			return;

		hoveredInteraction = null;
		highlighted = true;

		showingAllHighlights = true;

		StopCoroutine("AnimateShowAllHighlights");
		StartCoroutine("AnimateShowAllHighlights");
	}

	/// <summary>
	/// Stops the sequence, then hides every eligible pair, including ones the coroutine had not
	/// reached yet. The hovered interaction's circle is left in its hover state.
	/// </summary>
	public void HideAllInteractHighlights()
	{
		if(!hideTokens.Empty)
			return;

		showingAllHighlights = false;
		
		StopCoroutine("AnimateShowAllHighlights");
		foreach(var pair in interactHighlightPairs)
		{
			if(pair.interaction.clickable && pair.interaction.activated && hoveredInteraction != pair.interaction)
			{
				pair.highlight.ShowPrompt(pair.interaction.transform.GetPosition2D(), hideAllAnimation);
			}
		}
	}
	
	IEnumerator AnimateShowAllHighlights()
	{
		foreach(var pair in interactHighlightPairs)
		{
			// Pairs that are skipped add no wait, so only revealed highlights are spaced by the
			// delay.
			if(pair.interaction.clickable && pair.interaction.activated)
			{
				pair.highlight.ShowPrompt(pair.interaction.transform.GetPosition2D(), showAllAnimation);
				yield return new WaitForSeconds(showAllHighlightsDelay);
			}

		}
		
		if(onAllHighlightsShown != null)
			onAllHighlightsShown();
	}

	/// <summary>
	/// StopAllCoroutines also stops the show-all sequence, so onAllHighlightsShown does not fire.
	/// Circles are hidden by disabling their renderers, not through an animation.
	/// </summary>
	public void DisableAllHighlights()
	{
		StopAllCoroutines();
		foreach(var pair in interactHighlightPairs)
		{
			var spriteRenderer = pair.highlight.GetSpriteRenderer();
			spriteRenderer.enabled = false;
		}
	}

    /// <summary>
    /// A linear search over every pair on each call. Returns null for interactions that have no
    /// circle.
    /// </summary>
    public TouchPromptCircle GetTouchCircleForInteraction(Interaction interaction)
    {
        HighlightPair findPair = interactHighlightPairs.Find(pair => pair.interaction == interaction);

        if (findPair != null)
        {
            return findPair.highlight;
        }
        else
        {
            return null;
        }
    }
}

/*
 * Holds a character's visibility, carrying state and dialogue settings, and hides it by shifting
 * it 1000 units along z rather than disabling the object. Two mechanisms stack: the visible flag
 * set through SetActive and a count of hide tokens, and the character sits at lastActivePosition
 * only when visible is true and no tokens are held. Save data round-trips five separator-joined
 * fields.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Character : SerialisationBehaviour
{
	[HideInInspector]
	public SkeletonAnimation characterSkeleton;
	[HideInInspector]
	public MeshStateHandler meshStateHandler;
	public string carrySpriteKey;
	public bool isCarrying = false;
	public Color dialogueColor = Color.white;
	[Range(0.0f, 1.0f)]
	public float dialogueVolume = 1.0f;
	public float carrySpriteScale = 2f;
	public bool visible = true;
	/// <summary>
	/// Example: a character at (2, 3, 0) is parked at (2, 3, 1000) while hidden.
	/// </summary>
	private Vector3 disabledPosition = Vector3.forward * 1000f;
	TokenCounter hideCounter = new TokenCounter();

	public Vector3 lastActivePosition {
		get;
		set;
	}

	// Use this for initialization
	void Awake ()
	{
		characterSkeleton = GetComponentInChildren<SkeletonAnimation>();
		meshStateHandler = GetComponentInChildren<MeshStateHandler>();
		setMeshState();
	}

	public bool RuntimeVisible {
		get {
			return hideCounter.Empty;
		}
	}

	public TokenCounter.Token AddHideToken() {
		// Only the first token on a visible character saves the position and moves it away; later
		// tokens just add to the count.
		if (hideCounter.Empty && visible) {
			lastActivePosition = transform.position;
			transform.position += disabledPosition;
		}
		return hideCounter.AddToken ();
	}

	public void RemoveHideToken(TokenCounter.Token token) {
		hideCounter.RemoveToken (token);
		// Restores the saved position once the last token is gone, but only if visible; a hidden
		// character stays parked.
		if (hideCounter.Empty && visible) {
			transform.position = lastActivePosition;
		}
	}

	public void setMeshState() {
		if (meshStateHandler != null)
		{
			meshStateHandler.SetState(visible);
		}
	}

	public void SetActive(bool state)
	{
		// Repeating the current state returns early, which keeps the offset from being applied
		// twice.
		if(visible == state)
		{
			return;
		}
		if(characterSkeleton != null)
		{
			characterSkeleton.enabled = state;
		}
		// While hide tokens are held the position is left alone, since the token mechanism has
		// already parked the character.
		if(state && hideCounter.Empty)
		{
			transform.position = lastActivePosition;
		}
		else if(!state && hideCounter.Empty)
		{
			lastActivePosition = transform.position;
			transform.position = transform.position + disabledPosition;
		}
		
		visible = state;
		setMeshState();
	}

	/// <summary>
	/// Each of these accessors calls GetComponent on every use; nothing is cached.
	/// </summary>
	public CharacterStateMachine stateMachine {
		get {
			return GetComponent<CharacterStateMachine>();
		}
	}

	public CharacterMover mover {
		get {
			return GetComponent<CharacterMover>();
		}
	}

	public CharacterPerspectiveHandler perspectiveHandler {
		get {
			return GetComponent<CharacterPerspectiveHandler>();
		}
	}

	public CharacterAnimationController animationController {
		get {
			return GetComponent<CharacterAnimationController>();
		}
	}

	public TalkStateAnimator talkStateAnimator {
		get {
			return GetComponent<TalkStateAnimator>();
		}
	}

	public CharacterHeading characterHeading {
		get {
			return GetComponent<CharacterHeading>();
		}
	}

	public void RunDialogue(Dialogue dialogue) {
        SpeakCharacterAction speakAction = new SpeakCharacterAction(this, dialogue);
		// If the running action cannot be interrupted, RunAction declines and this dialogue is not
		// shown.
		stateMachine.RunAction(speakAction);
	}

	public override void Start ()
	{
		// Records the scene position as the on-screen spot before deciding whether to park the
		// character.
		lastActivePosition = transform.position;
		base.Start();
		if(visible)
		{
			if(characterSkeleton != null)
			{
				characterSkeleton.enabled = true;
			}
			if(meshStateHandler != null)
			{
				meshStateHandler.SetState(true);
			}
			transform.position = lastActivePosition;
		}
		else
		{
			transform.position = lastActivePosition + disabledPosition;
			if(characterSkeleton != null)
			{
				characterSkeleton.enabled = false;
			}
			if(meshStateHandler != null)
			{
				meshStateHandler.SetState(false);
			}
		}
	}

	protected override void DeserialiseTokens (string[] tokens)
	{
		// Token order matches GetSerialisedString: visible, carrying, position, sprite key, scale.
		visible = SerialisationUtility.DeserialiseBool(tokens[0]);
		isCarrying = SerialisationUtility.DeserialiseBool(tokens[1]);
		lastActivePosition = SerialisationUtility.DeserialiseVector3(tokens[2]);
		carrySpriteKey = tokens[3];
		carrySpriteScale = SerialisationUtility.DeserialiseFloat(tokens[4]);


		// The carry sprite and the carrying animation on track 1 are applied only when a key is
		// set and carrying is true.
		if (carrySpriteKey.Length > 0 && isCarrying == true)
		{
			SpriteRenderer carrySprite = transform.FindChild("CarryObject/CarryObjectSprite").GetComponent<SpriteRenderer>();
			carrySprite.sprite = SpriteReferenceList.GetSpriteFromReferenceList(carrySprite.gameObject, carrySpriteKey);
			
			if(carrySprite != null)
			{
				carrySprite.transform.localScale = new Vector3(carrySpriteScale, carrySpriteScale, 1f);
			}
			
			SpriteStateHandler carrySpriteStateHandler = carrySprite.GetComponent<SpriteStateHandler>();
			if (carrySpriteStateHandler != null)
			{
				carrySpriteStateHandler.SetState(isCarrying);
			}
			SpineBodyAnimator anim = GetComponentInChildren<SpineBodyAnimator>();
			anim.skeletonAnim.state.ClearTrack(1);
			anim.animateCharacter(1, "Carrying_E", true);
		}
	}

	public override string GetSerialisedString ()
	{
		string output = SerialisationUtility.Serialise(visible);
		output += serialisationSeparator;
		output += SerialisationUtility.Serialise (isCarrying);
		output += serialisationSeparator;
		output += SerialisationUtility.Serialise(lastActivePosition);
		output += serialisationSeparator;
		output += carrySpriteKey;
		output += serialisationSeparator;
		output += SerialisationUtility.Serialise (carrySpriteScale);
		
		return output;
	}

	public override bool IsSingleInstance {
		get {
			return false;
		}
	}
}

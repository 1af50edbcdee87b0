/*
 * Drives a talking character's head portrait, switching between an Animator that plays Passive
 * mood clips and a lipsync animator for the mouth. Awake applies the mood chosen in startingMood
 * through checkMood. SetMood then picks the mode: inactive stops lipsync and plays Passive<mood>_E
 * or _W, while active passes the mood to lipsync. PlayLipsyncSequence destroys the Animator, and
 * SetMood later re-adds one with the cached controller. OnHeadingChanged runs on entry, every
 * update and each heading event.
 */
using UnityEngine;

/// <summary>
/// Changes the character's graphic for the 
/// dialogue system's character portrait.
/// </summary>
public class TalkStateAnimator : CharacterStateAnimator
{
	DialogueMood currentMood;
	bool currentMoodeActive;

	Tortatro.Lipsync2DAnimator lipsyncAnimator;

	Vector3 localScale;

	// For determining what starting emotion the character has.
	public TalkStateAnimator.startMood startingMood;
	/// <summary>
	/// checkMood casts values from Happy to Suspicious to DialogueMood by number, so their order
	/// must match DialogueMood's.
	/// </summary>
	public enum startMood
	{
		Neutral,
		Thinking,
		Happy,
		Excited,
		Intrigued,
		Relieved,
		Sad,
		Confused,
		Scared,
		Suspicious,
		Angry
	}

	[HideInInspector]
	public string currentMoodString;

	RuntimeAnimatorController controller;

	Transform headTransform;

	Vector3 cachedHeadTransform;

	private const string flipped = "Flipped";

	public override void Awake()
	{
		localScale = transform.localScale;
		
		base.Awake();

		headTransform = transform.FindChild("Head").GetComponent<Transform>();

		// Head scale taken in Awake and reapplied by OnHeadingChanged whenever the character faces
		// right.
		cachedHeadTransform = new Vector3(
			headTransform.localScale.x, 
			headTransform.transform.localScale.y, 
			headTransform.transform.localScale.z);

		// Kept because PlayLipsyncSequence destroys the Animator; SetMood attaches a new one with
		// this controller.
		controller = spriteAnimator.runtimeAnimatorController;
		localScale = spriteTransform.localScale;
		lipsyncAnimator = spriteTransform.GetComponent<Tortatro.Lipsync2DAnimator>();

		// Runs last because SetMood needs lipsyncAnimator, controller and the heading to be ready.
		checkMood();
	}

	//Called from Animation event
	//This is to set which start expression the current character is using
	public void checkMood()
	{
		if (startingMood == TalkStateAnimator.startMood.Thinking) 
		{
			SetMood (DialogueMood.Thinking);
		}

		if (startingMood == TalkStateAnimator.startMood.Neutral) 
		{
			SetMood (DialogueMood.Neutral);
		}

		if (startingMood == TalkStateAnimator.startMood.Angry) 
		{
			SetMood (DialogueMood.Angry);
		}

		// The cast keeps the number, so startMood.Happy (2) becomes the DialogueMood with value 2.
		// Neutral, Thinking and Angry are matched by name above.
		if (startingMood > TalkStateAnimator.startMood.Thinking && startingMood < TalkStateAnimator.startMood.Angry) 
		{
			SetMood ((DialogueMood)startingMood);
		}
	}

	public void SetState(bool state)
	{
		currentMoodeActive = state;
	}

	public void PlayLipsyncSequence(Tortatro.LipsyncSequence sequence, float duration)
	{
		currentMoodeActive = true;
		if(spriteAnimator != null)
			Destroy(spriteAnimator);

		lipsyncAnimator.Play(sequence, duration, currentMood.ToString());
	}

	public void SetMood(DialogueMood mood)
	{
		SetMood(mood, currentMoodeActive);
	}

	public void SetMood(DialogueMood mood, bool active)
	{
		currentMood = mood;
		currentMoodeActive = active;

		// Public text copy of the mood, refreshed on every SetMood call.
		currentMoodString = currentMood.ToString ();

		// Example: Thinking facing right gives PassiveThinking_E.
		string currentState = "Passive";
		@currentState += mood.ToString();
		string state = characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right ? "E" : "W";
		@currentState += "_" + state;
		currentAnimationStateName = currentState;

		if(!active)
		{
			lipsyncAnimator.Stop();

			if(spriteAnimator == null)
			{
				spriteAnimator = spriteTransform.gameObject.AddComponent<Animator>();
			}

			spriteAnimator.runtimeAnimatorController = controller;
			spriteAnimator.Play(currentState);

		}
		else
		{
			lipsyncAnimator.SetMood(currentMood.ToString());
		}
	}

	protected override string GetSpritePath()
	{
		return "Head/TalkSprite";
	}

	public override void OnStateEnter()
	{
		characterHeading.onHeadingChanged += OnHeadingChanged;
		OnHeadingChanged();
	}

	public override void OnStateUpdate()
	{
		OnHeadingChanged();
	}

	public override void OnStateExit()
	{
		characterHeading.onHeadingChanged -= OnHeadingChanged;
	}

	void OnHeadingChanged()
	{
		if(characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right)
		{
			headTransform.localScale = new Vector3(
				cachedHeadTransform.x, 
				cachedHeadTransform.y, 
				cachedHeadTransform.z); 
			
			// The head scale is restored before this check, so that happens even without a lipsync
			// mouth set.
			if(lipsyncAnimator == null || lipsyncAnimator.mouthSet == null)
				return;

			lipsyncAnimator.SetMood(currentMood.ToString());

		}
		else
		{
			if(lipsyncAnimator == null || lipsyncAnimator.mouthSet == null)
				return;

			string flippedMood = currentMood.ToString() + flipped;
			// Uses <mood>Flipped, such as NeutralFlipped, when the mouth set has it, and the plain
			// mood otherwise. The head scale is left unchanged on this side.
			if(lipsyncAnimator.mouthSet.HasMood(flippedMood))
			{
				lipsyncAnimator.SetMood(flippedMood);
			}
			else
			{
				lipsyncAnimator.SetMood(currentMood.ToString());
			}
		}
	}
}

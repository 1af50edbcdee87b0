/*
 * Shows a talking character's portrait by switching between an Animator that plays Passive mood
 * clips and a lipsync animator that drives the mouth. SetMood chooses the mode. Inactive stops
 * lipsync and plays the Passive<mood>_E or _W Animator state; active passes the mood to lipsync.
 * PlayLipsyncSequence destroys the Animator, and the cached controller lets SetMood rebuild it.
 * OnHeadingChanged runs on entry, every update and each heading event, choosing a flipped mouth
 * set or a mirrored sprite when not facing right.
 */
using UnityEngine;

/// <summary>
/// Changes the character's graphic for the 
/// dialogue system's character portrait.
/// </summary>
public class SpineTalkStateAnimator : CharacterStateAnimator
{
	DialogueMood currentMood;
	bool currentMoodeActive;

	Tortatro.Lipsync2DAnimator lipsyncAnimator;

	Vector3 localScale;

	RuntimeAnimatorController controller;

	private const string flipped = "Flipped";

	public override void Awake()
	{
		// The value read here is replaced after base.Awake() by the sprite's own scale, which
		// OnHeadingChanged restores when facing right.
		localScale = transform.localScale;

		base.Awake();

		// Kept because PlayLipsyncSequence destroys the Animator component and SetMood attaches a
		// new one with this controller.
		controller = spriteAnimator.runtimeAnimatorController;
		localScale = spriteTransform.localScale;
		lipsyncAnimator = spriteTransform.GetComponent<Tortatro.Lipsync2DAnimator>();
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
		// Keeps the current active or passive mode and changes only the mood.
		SetMood(mood, currentMoodeActive);
	}

	public void SetMood(DialogueMood mood, bool active)
	{
		currentMood = mood;
		currentMoodeActive = active;

		// Example: DialogueMood.Angry facing left gives PassiveAngry_W.
		string currentState = "Passive";
		@currentState += mood.ToString();
		string state = characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right ? "E" : "W";
		@currentState += "_" + state;
		currentAnimationStateName = currentState;

		if(!active)
		{
			lipsyncAnimator.Stop();

			// Recreates the Animator removed by PlayLipsyncSequence.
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
		return "TalkSprite";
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
			spriteTransform.localScale = localScale;

			// The scale is restored before this check, so facing right unmirrors the sprite even
			// without a lipsync mouth set.
			if(lipsyncAnimator == null || lipsyncAnimator.mouthSet == null)
				return;

			lipsyncAnimator.SetMood(currentMood.ToString());

		}
		else
		{
			if(lipsyncAnimator == null || lipsyncAnimator.mouthSet == null)
				return;

			string flippedMood = currentMood.ToString() + flipped;
			// Example: mood Angry facing left uses AngryFlipped if the mouth set has it. Otherwise
			// it uses Angry and negates the X of the saved scale, so repeated calls keep the
			// sprite mirrored instead of toggling it.
			if(lipsyncAnimator.mouthSet.HasMood(flippedMood))
			{
				lipsyncAnimator.SetMood(flippedMood);
			}
			else
			{
				lipsyncAnimator.SetMood(currentMood.ToString());

				Vector3 localscale = localScale;
				localscale.x *= -1;
				spriteTransform.localScale = localscale;
			}
		}
	}
}

/*
 * Plays an endless sequence of idle clips on a Spine body while the character is idle, using east
 * or west clips by heading. OnStateEnter starts the PlayIdleAnimations coroutine and subscribes to
 * heading changes. A heading change restarts the coroutine so the facing suffix updates at once.
 * OnStateExit stops it and clears the low-clip count.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the Character state animations for the Character's idle state.
/// </summary>
public class SpineIdleStateAnimator : CharacterStateAnimator
{
	SpineBodyAnimator spineBodyanim;	// The body animator component

	Transform bodyObj;
	Transform headObj;

	const string lowActivityStateName  = "Low_activity_state";
	const string highActivityStateName = "High_activity_state";

	const int lowActivityStateCount			= 2;
	const int highActivityStateCount		= 1;
	const int lowClipPlayedThresholdCount	= 6;
	int lowClipPlayedCount;

	public override void Awake()
	{
		// Child objects named CharacterBody and CharacterHead must exist, and the body needs a
		// SpineBodyAnimator for the idle loop to play.
		bodyObj = transform.FindChild ("CharacterBody").GetComponent<Transform> ();
		headObj = transform.FindChild ("CharacterHead").GetComponent<Transform> ();
		spineBodyanim = bodyObj.GetComponent<SpineBodyAnimator>();

		base.Awake ();
	}

	protected override string GetSpritePath()
	{
		return "IdleSprite";
	}

	public override void OnStateEnter()
	{
		StartCoroutine(PlayIdleAnimations());

		characterHeading.onHeadingChanged += OnHeadingChanged;
	}

	public override void OnStateUpdate()
	{
	}

	public override void OnStateExit()
	{
		StopAllCoroutines ();
		lowClipPlayedCount = 0;

		characterHeading.onHeadingChanged -= OnHeadingChanged;
	}

	IEnumerator PlayIdleAnimations()
	{
		while(true)
		{
			// Headings ordered before S take the _E clips and all others the _W clips.
			string direction = "_" + (characterHeading.heading < (int)CharacterHeading.Heading.S ? "E" : "W");

			string stateName;
			// Six low-activity clips play, then one high-activity clip, then the count starts
			// again. Random.Range with ints excludes its upper bound, so low clips pick 0 or 1 and
			// the high clip is always 0. A typical run is Low_activity_state_1_E, five more low
			// clips, then High_activity_state_0_E.
			if(lowClipPlayedCount < lowClipPlayedThresholdCount)
			{
				stateName = lowActivityStateName;
				stateName += ("_" + Random.Range(0, lowActivityStateCount));
				lowClipPlayedCount++;
			}
			else
			{
				stateName = highActivityStateName;
				stateName += ("_" + Random.Range(0, highActivityStateCount));
				lowClipPlayedCount = 0;
			}

			stateName += direction;
			currentAnimationStateName = stateName;

			spineBodyanim.animateCharacter (0, stateName, true);
			Spine.Animation clip = spineBodyanim.skeletonAnim.skeleton == null ? null : spineBodyanim.skeletonAnim.skeleton.data.FindAnimation (stateName);
			// Waits for the clip's length. When the skeleton or the clip is missing it waits one
			// frame, so a new clip is chosen on the next frame.
			yield return clip == null ? null : new WaitForSeconds (clip.duration);
		}
	}

	void OnHeadingChanged()
	{
		// lowClipPlayedCount is kept, so turning does not restart the run of six low clips.
		StopAllCoroutines ();
		StartCoroutine (PlayIdleAnimations ());
	}
}

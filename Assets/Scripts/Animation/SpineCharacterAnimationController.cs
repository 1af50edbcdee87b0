/*
 * Owns the character's walk, idle and talk state animators and keeps one of them active at a time.
 * Start disables all three found on this object and enters the idle one. After that, LateUpdate
 * forwards each frame to the active animator's OnStateUpdate. ChangeState defers a switch to the
 * end of the frame. There the old animator gets OnStateExit and Disable, and the new one gets
 * Enable and OnStateEnter.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpineIdleStateAnimator))]
[RequireComponent(typeof(CharacterHeading))]
/// <summary>
/// Controls animators, manages animation states.
/// </summary>
public class SpineCharacterAnimationController : MonoBehaviour
{
	#region Members

	SpineWalkStateAnimator walkStateAnimator;
	SpineIdleStateAnimator idleStateAnimator;
	SpineTalkStateAnimator talkStateAnimator;

	bool debug;

	CharacterStateAnimator currentStateAnimator;
	CharacterAnimationState currentState;
	bool initialised = false;

	#endregion

	#region Unity Events


	void Start()
	{
		walkStateAnimator = GetComponent<SpineWalkStateAnimator>();
		idleStateAnimator = GetComponent<SpineIdleStateAnimator>();
		talkStateAnimator = GetComponent<SpineTalkStateAnimator>();

		if(walkStateAnimator != null)
		{
			walkStateAnimator.Disable();
		}
		if(idleStateAnimator != null)
		{
			idleStateAnimator.Disable();
		}
		if(talkStateAnimator != null)
		{
			talkStateAnimator.Disable();
		}

		// Setup the default state.
		currentStateAnimator = idleStateAnimator;
		currentState = CharacterAnimationState.Idle;
		currentStateAnimator.Enable();
		currentStateAnimator.OnStateEnter();

		// LateUpdate does nothing until this is set, so no update reaches an animator before its
		// OnStateEnter.
		initialised = true;
	}

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.A ))
		{
			debug = !debug;
		}
	}

	// Update the currently active animation.
	void LateUpdate()
	{
		if(initialised)
		{
			currentStateAnimator.OnStateUpdate();
		}
	}

	#endregion

	#region ChangeState

	/// <summary>
	/// Changes the state.
	/// </summary>
	public void ChangeState(CharacterAnimationState state)
	{
		// The coroutine is started by name so that this StopCoroutine can cancel a pending change.
		// If ChangeState(Walking) and then ChangeState(Idle) are called in one frame, only Idle is
		// applied.
		StopCoroutine("ChangeStateAtEndOfFrame");
		StartCoroutine("ChangeStateAtEndOfFrame", state);
	}

	IEnumerator ChangeStateAtEndOfFrame(CharacterAnimationState state)
	{
		yield return new WaitForEndOfFrame();

		// A request for the state already active is ignored, so OnStateExit and OnStateEnter are
		// not repeated.
		if(currentState != state)
		{
			currentStateAnimator.OnStateExit();
			currentStateAnimator.Disable();

			currentState = state;

			switch(state)
			{
			case CharacterAnimationState.Walking:
				currentStateAnimator = walkStateAnimator;
				break;
			case CharacterAnimationState.Idle:
				currentStateAnimator = idleStateAnimator;
				break;
			case CharacterAnimationState.Talking:
				currentStateAnimator = talkStateAnimator;
				break;
			}

			currentStateAnimator.Enable();
			currentStateAnimator.OnStateEnter();
		}
	}

	#endregion
}

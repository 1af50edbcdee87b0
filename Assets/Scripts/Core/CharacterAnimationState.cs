/*
 * Switches a character between idle, walking, running and talking animators, keeping one of them
 * as current. Start disables each of the three animators found on the object and enters Idle.
 * LateUpdate then forwards each frame to the current animator's OnStateUpdate. ChangeState defers
 * a switch to the end of the frame, calling OnStateExit and Disable on the old animator before
 * Enable and OnStateEnter on the new one.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof(CharacterHeading) )]
public class CharacterAnimationController : MonoBehaviour {
	private MoveStateAnimator moveStateAnimator;
	private IdleStateAnimator idleStateAnimator;
	private TalkStateAnimator talkStateAnimator;

	private CharacterStateAnimator currentStateAnimator;
	private CharacterAnimationState currentState;
	private Coroutine changeStateCoroutine;
	private bool initialised;

	private bool debug = false;
	// Use this for initialization
	void Start () {
		moveStateAnimator = GetComponent <MoveStateAnimator>();
		idleStateAnimator = GetComponent <IdleStateAnimator>();
		talkStateAnimator = GetComponent <TalkStateAnimator>();

		if (moveStateAnimator != null) 
			moveStateAnimator.Disable ();
		if (idleStateAnimator != null)
			idleStateAnimator.Disable ();
		if (talkStateAnimator != null)
			talkStateAnimator.Disable ();

		// An IdleStateAnimator must be present, because it is used here without a null check.
		currentStateAnimator = idleStateAnimator;
		currentState = CharacterAnimationState.Idle;
		currentStateAnimator.Enable ();
		currentStateAnimator.OnStateEnter ();

		initialised = true;
	}

	// Update is called once per frame
	void Update () {
		// The A key toggles the debug flag.
		if (Input.GetKeyDown (KeyCode.A)) {
			debug = !debug;
		}
	}

	void LateUpdate()
	{
		if (initialised) {
			
			currentStateAnimator.OnStateUpdate ();

		}
	}

	/// <summary>
	/// A newer request cancels a pending one, so only the last state asked for within a frame is
	/// applied.
	/// </summary>
	public void ChangeState(CharacterAnimationState state) {
		if (changeStateCoroutine != null) {
			StopCoroutine (changeStateCoroutine);
		}

		changeStateCoroutine = StartCoroutine (ChangeStateAtEndOfFrame (state));
	}

	IEnumerator ChangeStateAtEndOfFrame(CharacterAnimationState state) 
	{
		// Asking for the current state does nothing. Running and Walking share the move animator
		// and differ only in its isWalking flag, so switching between them exits and re-enters
		// that animator.
		if (currentState != state) {
			yield return new WaitForEndOfFrame ();
			
			
			currentStateAnimator.OnStateExit ();
			currentStateAnimator.Disable ();
			
			currentState = state;
			switch (state) {
			case CharacterAnimationState.Running:
				moveStateAnimator.isWalking = false;
				currentStateAnimator = moveStateAnimator;
				break;
			case CharacterAnimationState.Walking:
				moveStateAnimator.isWalking = true;
				currentStateAnimator = moveStateAnimator;
				break;
			case CharacterAnimationState.Idle:
				currentStateAnimator = idleStateAnimator;
				break;
			case CharacterAnimationState.Talking:
				currentStateAnimator = talkStateAnimator;
				break;
			}
			
			currentStateAnimator.Enable ();
			currentStateAnimator.OnStateEnter ();
			
			changeStateCoroutine = null;
		}
	}
}

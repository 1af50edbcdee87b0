/*
 * Drives a Spine skeleton's walk, run and carry loops while the character is in the walk state,
 * and keeps the body's mirroring and the separate head object in step with the heading. A state
 * controller calls OnStateEnter, then OnStateUpdate each frame, then OnStateExit. Entering
 * subscribes OnHeadingChanged to the heading component; exiting unsubscribes it and hands track 0
 * back to an idle clip. OnHeadingChanged picks a clip name from the heading index, mirrors body
 * and head, and restarts tracks only when the name differs from oldAnimHeading. It then sets the
 * FrontBackHead view from the clip name.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterAnimationController))]
/// <summary>
/// Handles the Character state animations for the Character's walk state.
/// </summary>
public class MoveStateAnimator : CharacterStateAnimator
{
	#region Constants

	private const string facingDirectionName = "facingDirection";
	private const string neutralStateName = "neutral";

	#endregion

	#region Members

	/// <summary>
	/// True until OnHeadingChanged first runs after entering, and set again on exit; it marks that
	/// no directional clip has been applied yet.
	/// </summary>
	private bool hasChangedToNeutralState = true;

	private CharacterMover characterMover;

	private Character character;

	private UnityEngine.Transform bodyAnimTransform;
	private UnityEngine.Transform headTransform;

	/// <summary>
	/// Should the animator use the walking animations or the running animations?
	/// Defaults to true.
	/// </summary>
	[HideInInspector]
	public bool isWalking = true;

	/// <summary>
	///   This character's body animator.
	/// </summary>
	[HideInInspector]
	public Spine.Unity.SkeletonAnimation bodyAnimator;

	// Chached animation body transform
	private Vector3 cachedBodyTransform;
	/// <summary>
	/// cachedBodyRotation holds Euler angles read in Awake; flipBody reuses its X and Z so that
	/// mirroring changes only the Y angle.
	/// </summary>
	private Vector3 cachedBodyRotation;
	private Vector3 cachedHeadTransform;
	private Vector3 cachedHeadRotation;

	/// <summary>
	/// Used to access the idle parameters.
	/// </summary>
	IdleStateAnimator idleStateAnim;

	/// <summary>
	/// Name of the last clip put on track 0. OnHeadingChanged skips restarting tracks while the new
	/// name equals it, and OnStateExit empties it so the next entry always restarts them.
	/// </summary>
	public string oldAnimHeading;

	//Array of animation state names for walking animations.
	[HideInInspector]
	public string[] walkStateNames = {
		"Walk_N", "Walk_NE", "Walk_E", "Walk_E",
		"Walk_S", "Walk_W", "Walk_W", "Walk_NW"
	};

	/// <summary>
	/// Each array is indexed by characterHeading.heading, from 0 to 7. Every run entry is Run_E, so
	/// the running direction comes only from flipBody's mirroring. In the walk and carry arrays the
	/// E clip sits at 2 and 3 and the W clip at 5 and 6.
	/// </summary>
	string[] runStateNames = {
		"Run_E", "Run_E", "Run_E", "Run_E",
		"Run_E", "Run_E", "Run_E", "Run_E"
	};

	string[] carryStateNames = {
		"Carrying_N", "Carrying_NE", "Carrying_E", "Carrying_E",
		"Carrying_S", "Carrying_W", "Carrying_W", "Carrying_NW"
	};

	float notMovedDuration;

	[HideInInspector]
	public FrontBackHead frontBackHead;

	private SpineEventHeadSwap HeadSwap;

	private RuntimeAnimatorController controller;

	public string currentCarryStateName;

	#endregion

	/// <summary>
	/// Needs a Character, an IdleStateAnimator and a CharacterMover on this object, plus a
	/// SkeletonAnimation and a child named Head. If the body, the Head child or the idle animator
	/// is missing, Awake throws. The closing calls prime the idle animator before any state is
	/// entered.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		character = GetComponent<Character>();
		idleStateAnim = GetComponent<IdleStateAnimator>();
		characterMover = GetComponent<CharacterMover>();
		bodyAnimator = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();

		// Sprite and animation
		bodyAnimTransform = bodyAnimator.gameObject.GetComponent<UnityEngine.Transform>();
		headTransform = transform.FindChild("Head").GetComponent<UnityEngine.Transform>();

		frontBackHead = headTransform.GetComponent<FrontBackHead>();

		cachedHeadTransform = new Vector3(
			headTransform.localScale.x, 
			headTransform.transform.localScale.y, 
			headTransform.transform.localScale.z);

		cachedHeadRotation = new Vector3(
			headTransform.localRotation.x, 
			headTransform.localRotation.y, 
			headTransform.localRotation.z);

		if (bodyAnimTransform != null)
		{
			cachedBodyTransform = new Vector3(
			bodyAnimTransform.localScale.x, 
			bodyAnimTransform.localScale.y, 
			bodyAnimTransform.localScale.z);

			cachedBodyRotation = new Vector3(
			bodyAnimTransform.localEulerAngles.x, 
			bodyAnimTransform.localEulerAngles.y, 
			bodyAnimTransform.localEulerAngles.z);
		}

		HeadSwap = GetComponent<SpineEventHeadSwap>();

		idleStateAnim.OnHeadingChanged();
		idleStateAnim.FindNextAnim();

		// Initialized all character as "not moving" regardless of default animation state
		hasChangedToNeutralState = true;
	}

	/***
	 *
	 * The member and the methods below are public so that each character 
	 * can have its own alternative walk cycle. The standard walk names are 
	 * set by default above; call setNewWalk to use a modified set. */

	public void ResetWalkNames()
	{
		walkStateNames[0] = "Walk_N";
		walkStateNames[1] = "Walk_NE";
		walkStateNames[2] = "Walk_E";
		walkStateNames[3] = "Walk_E";
		walkStateNames[4] = "Walk_S";
		walkStateNames[5] = "Walk_W";
		walkStateNames[6] = "Walk_W";
		walkStateNames[7] = "Walk_NW";
	}

	/// <summary>
	/// Appends a suffix to every walk clip name, so setNewWalk("Tired") gives Walk_N_Tired,
	/// Walk_E_Tired and so on. ResetWalkNames restores the plain names, and the new names take
	/// effect at the next OnHeadingChanged.
	/// </summary>
	public void setNewWalk(string modifier)
	{
		walkStateNames[0] = "Walk_N_" + modifier;
		walkStateNames[1] = "Walk_NE_" + modifier;
		walkStateNames[2] = "Walk_E_" + modifier;
		walkStateNames[3] = "Walk_E_" + modifier;
		walkStateNames[4] = "Walk_S_" + modifier;
		walkStateNames[5] = "Walk_W_" + modifier;
		walkStateNames[6] = "Walk_W_" + modifier;
		walkStateNames[7] = "Walk_NW_" + modifier;
	}

	protected override string GetSpritePath()
	{
		return "WalkSprite";
	}

	public override void OnStateEnter()
	{
		characterHeading.onHeadingChanged += OnHeadingChanged;

		// The carry name is taken before the branches below so track 1 can be started in this same
		// call.
		currentCarryStateName = carryStateNames[characterHeading.heading];

		string WalkingAnim = "Walk_E";

		// Track 0 is only set here when carrying; otherwise it is left for OnHeadingChanged on the
		// next update.
		if (isWalking) 
		{
			WalkingAnim = walkStateNames [characterHeading.heading];
		}

		if (!isWalking)
		{
			WalkingAnim = runStateNames [characterHeading.heading];
		}

		if (character.isCarrying) 
		{
			bodyAnimator.state.ClearTrack (0);
			bodyAnimator.state.SetAnimation (0, WalkingAnim, true);		
			bodyAnimator.state.ClearTrack (1);
			bodyAnimator.state.SetAnimation (1, currentCarryStateName, true);		

		}

		if (!character.isCarrying) 
		{
			// Removes any carry overlay left from earlier.
			bodyAnimator.state.ClearTrack (1);
		}
	}

	public override void OnStateUpdate()
	{
		// OnHeadingChanged itself avoids restarting clips when the name is unchanged, so calling
		// it here mainly keeps the mirroring and head view current.
		if (characterMover.isMoving || hasChangedToNeutralState || character.isCarrying || !character.isCarrying)
		{
			OnHeadingChanged();
		}
	}

	/// <summary>
	/// Sets the head's Y Euler angle to 0 when facing right and 180 otherwise, keeping X and Z, so
	/// the separate head mirrors like the body.
	/// </summary>
	public void flipHead()
	{
		if (characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right) 
		{
			headTransform.localRotation = Quaternion.Euler (
				headTransform.localEulerAngles.x, 
				0f, 
				headTransform.localEulerAngles.z);
		}

		else 
		{
			headTransform.localRotation = Quaternion.Euler (
				headTransform.localEulerAngles.x, 
				180f, 
				headTransform.localEulerAngles.z);
		}
	}

	public void flipBody()
	{
		if (characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right) 
		{
			if (bodyAnimator != null) 
			{
				// Rotating 180 degrees about Y mirrors the skeleton, while the cached X and Z keep
				// its original tilt.
				bodyAnimTransform.localRotation = Quaternion.Euler (
					cachedBodyRotation.x, 
					0f, 
					cachedBodyRotation.z);

				if (frontBackHead != null) 
				{
					if (frontBackHead.usingLayeredHeads) {
						frontBackHead.swapHeadZ (false);
					}

					// With no other tilt, a head turned 180 degrees about Y has a quaternion y
					// component of 1. This test therefore catches a head still facing left, and
					// flipHead turns it back to 0.
					if (headTransform.localRotation.y > 0f) {
						flipHead ();
					}
				}
			}
		} 

		else 
		{
			if (bodyAnimator != null) 
			{
				bodyAnimTransform.localRotation = Quaternion.Euler (
					cachedBodyRotation.x, 
					180f, 
					cachedBodyRotation.z);

				if (frontBackHead != null && frontBackHead.usingLayeredHeads) 
				{
					frontBackHead.swapHeadZ(true);
				}

				if (headTransform.localRotation.y < 0f) {
					flipHead ();
				}
			}
		}
	}

	/// <summary>
	/// Worked case: walking at heading 1 gives Walk_NE. If oldAnimHeading was Walk_N, track 0
	/// restarts with Walk_NE, and track 1 with Carrying_NE when carrying. The head then switches to
	/// its quarter view.
	/// </summary>
	void OnHeadingChanged()
	{
		if (isWalking) 
		{
			currentAnimationStateName = walkStateNames [characterHeading.heading];
		}

		if (!isWalking) 
		{
			currentAnimationStateName = runStateNames [characterHeading.heading];
		}

		if (character.isCarrying) 
		{
			currentCarryStateName = carryStateNames [characterHeading.heading];
		}

		flipBody ();

		// The carry track is refreshed only together with a change of the track 0 clip. A heading
		// change that keeps the same clip, such as moving between positions 2 and 3, leaves both
		// tracks running.
		if (bodyAnimator != null && currentAnimationStateName != oldAnimHeading) 
		{
			if (character.isCarrying) 
			{
				bodyAnimator.state.ClearTrack (1);
				bodyAnimator.state.SetAnimation (1, currentCarryStateName, true);		

			}

			bodyAnimator.state.ClearTrack (0);
			bodyAnimator.state.SetAnimation (0, currentAnimationStateName, true);		
		}

		hasChangedToNeutralState = false;
		oldAnimHeading = currentAnimationStateName;

		// The head view follows the plain walk names only. Names built by setNewWalk and the run
		// names match none of these tests and leave headstate as it was.
		if (currentAnimationStateName == "Walk_N" && frontBackHead != null) 
		{
			frontBackHead.headstate = FrontBackHead.HeadState.back;
		}

		if (currentAnimationStateName == "Walk_NE" || currentAnimationStateName == "Walk_NW") 
		{
			if (frontBackHead != null) 
			{
				frontBackHead.headstate = FrontBackHead.HeadState.quarter;
			}
		}

		if ((currentAnimationStateName == "Walk_E" || currentAnimationStateName == "Walk_W" ||
			currentAnimationStateName == "Walk_SW" || currentAnimationStateName == "Walk_SE") &&
			frontBackHead != null)  
		{
			frontBackHead.headstate = FrontBackHead.HeadState.front;

			if (frontBackHead.FBHanimator != null) 
			{
				frontBackHead.FBHanimator.enabled = true;
			}
		}

		// Facing south shows the front head with its Animator disabled, while the east and west
		// clips enable it.
		if (currentAnimationStateName == "Walk_S" && frontBackHead != null)  
		{
			frontBackHead.headstate = FrontBackHead.HeadState.front;

			if (frontBackHead.FBHanimator != null) 
			{
				frontBackHead.FBHanimator.enabled = false;
			}
		}
	}

	/// <summary>
	/// Hands track 0 to the idle animator's current random clip, or to Idle_E, and resets the head
	/// to its front view with its Animator enabled.
	/// </summary>
	public override void OnStateExit()
	{
		characterHeading.onHeadingChanged -= OnHeadingChanged;

		if (frontBackHead != null && frontBackHead.FBHanimator != null) 
		{
			frontBackHead.FBHanimator.enabled = true;
		}

		if (idleStateAnim.usingRandomIdle)
		{
			bodyAnimator.state.SetAnimation(0, idleStateAnim.currentAnimName, true);
		}

		else 
		{
			bodyAnimator.state.SetAnimation (0, "Idle_E", true);
		}

		if (frontBackHead != null && frontBackHead.FBHanimator != null) 
		{
			frontBackHead.FBHanimator.enabled = true;
		}

		if (frontBackHead != null) 
		{
			frontBackHead.headstate = FrontBackHead.HeadState.front;
		}

		// Emptying oldAnimHeading and raising the neutral flag make the next entry restart the
		// walk clip even if the heading is unchanged.
		oldAnimHeading = string.Empty;
		hasChangedToNeutralState = true;
	}
}

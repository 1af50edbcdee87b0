/*
 * Plays eight-direction walk loops on a Spine body while the character is in the walk state.
 * OnStateEnter fetches the body's SpineBodyAnimator and subscribes to heading changes.
 * OnStateUpdate refreshes the clip while the mover reports movement, and on the first update after
 * entering. OnStateExit plays the neutral clip. Facing right uses scale one; any other horizontal
 * heading mirrors body and head with an X scale of -1.
 */
using UnityEngine;

[RequireComponent(typeof(SpineCharacterAnimationController))]
/// <summary>
/// Handles the Character state animations for the Character's walk state.
/// </summary>
public class SpineWalkStateAnimator : CharacterStateAnimator
{
	#region Constants

	private const string facingDirectionName = "facingDirection";
	private const string neutralStateName = "neutral";

	#endregion

	#region Members

	SpineBodyAnimator spineBodyanim;	// The body animator component
	Transform bodyObj;
	Transform headObj;

	bool hasChangedToNeutralState = true;

	//Array of animation state names for walking animations.
	string[] walkStateNames = {
		"Walk_N", "Walk_NE", "Walk_E", "Walk_SE",
		"Walk_S", "Walk_SW", "Walk_W", "Walk_NW"
	};

	CharacterMover characterMover;

	float notMovedDuration;

	#endregion

	public override void Awake()
	{
		// Child objects named CharacterBody and CharacterHead must exist.
		bodyObj = transform.FindChild ("CharacterBody").GetComponent<Transform> ();
		headObj = transform.FindChild ("CharacterHead").GetComponent<Transform> ();
		characterMover = GetComponent<CharacterMover>();

		base.Awake();
	}

	protected override string GetSpritePath()
	{
		return "WalkSprite";
	}

	/// <summary>
	/// Must run before any update or OnStateExit, because spineBodyanim is only assigned here.
	/// </summary>
	public override void OnStateEnter()
	{
		// Fetch component values
		spineBodyanim = bodyObj.GetComponent<SpineBodyAnimator> ();

		characterHeading.onHeadingChanged += OnHeadingChanged;
	}

	public override void OnStateUpdate()
	{
		// Skip the frame if the animator is already in the correct direction.
		if(characterMover.isMoving || hasChangedToNeutralState)
		{
			OnHeadingChanged();
		}
	}

	void OnHeadingChanged()
	{
		// Example: heading index 5 selects Walk_SW.
		currentAnimationStateName = walkStateNames[characterHeading.heading];

		if(characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right)
		{
			bodyObj.transform.localScale = Vector3.one;
			headObj.transform.localScale = Vector3.one;
		}
		else
		{
			bodyObj.transform.localScale = new Vector3(-1, 1, 1);
			headObj.transform.localScale = new Vector3(-1, 1, 1);
		}
		spineBodyanim.animateCharacter (0, currentAnimationStateName, true);

		// Cleared so later updates refresh the clip only while the character moves.
		hasChangedToNeutralState = false;
	}
		
	public override void OnStateExit()
	{
		characterHeading.onHeadingChanged -= OnHeadingChanged;

		spineBodyanim.animateCharacter(0, neutralStateName, true);
		// Raised so the first update after the next entry applies a directional clip even if the
		// character is standing still.
		hasChangedToNeutralState = true;
	}
}

/*
 * Moves a character to one point, walking or running, or finishes at once when the character is
 * hidden, auto-walk is silenced or the mover judges no move needed; every finish returns it to
 * idle, and an interruption stops the mover and calls onInterrupted.
 */
using UnityEngine;

public class MoveToPointCharacterAction : CharacterAction {

	Vector2 destination;
	bool interruptable;
	bool running;
	bool silenceAutoWalk;

	public System.Action onInterrupted;

	/// <summary>
	/// The idle handler is subscribed here, before any Execute, so even the early finishes below
	/// return the character to idle.
	/// </summary>
	public MoveToPointCharacterAction (Character character, Vector2 destination, bool interruptable, bool running = false) : base(character) {
		this.destination = destination;
		this.interruptable = interruptable;
		this.running = running;

		// Register & start the reaching the destination animation
		onDoneEvent += OnReachedDestination;
	}

	/// <summary>
	/// silenceAutoWalk: finish at once, without walking.
	/// </summary>
	public MoveToPointCharacterAction (Character character, Vector2 destination, bool activateColliders, bool silenceAutoWalk, bool interruptable = true) : this(character, destination, interruptable) {
		this.silenceAutoWalk = silenceAutoWalk;
	}

	/// <summary>
	/// The state machine reads this flag before it replaces a running action.
	/// </summary>
	public override bool Interuptable {
		get {
			return interruptable;
		}
	}

	public override void Execute() {

		if (!character.visible) {
			OnDone();
			return;
		}

		if (!silenceAutoWalk && character.mover.WarrantsMove(destination)) {	
			if (running) {			
				character.animationController.ChangeState(CharacterAnimationState.Running);
				character.mover.MoveToPoint(destination, OnDone, true);
			} else {
				character.animationController.ChangeState(CharacterAnimationState.Walking);
				character.mover.MoveToPoint(destination, OnDone, false);
			}
		}
		else {
			OnDone();
		}
	}

	void OnReachedDestination () {
		character.animationController.ChangeState(CharacterAnimationState.Idle);
	}

	public override void Interupt ()
	{
		character.mover.StopMovement();
		if (onInterrupted != null)
			onInterrupted();
	}
}

/*
 * Brings a character into the scene in three chained steps: a teleport to the start point, a walk
 * to the destination, then the idle animation and completion.
 */
using UnityEngine;

public class EnterSceneCharacterAction : CharacterAction {

	private CharacterMover mover;
	private Vector2 startPoint;
	private Vector2 walkDestination;

	public EnterSceneCharacterAction (Character character, Vector2 startPoint, Vector2 destination) : base(character) {
		mover = character.gameObject.GetComponent<CharacterMover>();
		walkDestination = destination;
		this.startPoint = startPoint;
	}

	public override void Execute ()
	{
		TeleportCharacterAction teleport = new TeleportCharacterAction(character, startPoint);
		teleport.onDoneEvent += OnTeleportFinished;
		teleport.Execute();
	}

	private void OnTeleportFinished ()
	{
		// With four arguments this binds to the interruptable/running constructor, so the walk
		// cannot be interrupted and moves at walking pace.
		MoveToPointCharacterAction walk = new MoveToPointCharacterAction(character, walkDestination, false, false);
		walk.onDoneEvent += OnWalkFinished;
		walk.Execute();
	}

	private void OnWalkFinished ()
	{
		character.animationController.ChangeState(CharacterAnimationState.Idle);
		OnDone();
	}
}

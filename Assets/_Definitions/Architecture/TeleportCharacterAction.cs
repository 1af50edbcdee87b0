/*
 * Places the character at a point through its mover and calls OnDone inside Execute itself,
 * without waiting a frame.
 */
using UnityEngine;

public class TeleportCharacterAction : CharacterAction {

	private CharacterMover mover;
	private Vector2 destination;

	public TeleportCharacterAction (Character character, Vector2 destination) : base(character) {
		mover = character.gameObject.GetComponent<CharacterMover>();
		this.destination = destination;
	}

	public override void Execute() {
		mover.Teleport (destination);
		OnDone ();
	}
}

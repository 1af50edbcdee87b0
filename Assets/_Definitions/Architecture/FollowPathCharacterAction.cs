/*
 * Walks a character along a fixed list of points, or finishes at once if it already stands near
 * the final point.
 */
using UnityEngine;

public class FollowPathCharacterAction : CharacterAction {

	Vector2[] path;
	const float sameLocationThreshold = 0.1f;

	public FollowPathCharacterAction (Character character, Vector2[] path) : base(character) {
		this.path = path;
	}

	public override void Execute() {
		// Only the last point is checked, so path needs at least one entry; being within 0.1 units
		// of it counts as arrived.
		if ((character.transform.GetPosition2D() - path[path.Length - 1]).magnitude < sameLocationThreshold) {
			OnDone();
		}
		else {
			// Register & start the reaching the destination animation
			onDoneEvent += OnReachedDestination;				
			character.animationController.ChangeState(CharacterAnimationState.Walking);
			character.mover.FollowHardcodedPath(path, OnDone);
		}
	}

	void OnReachedDestination () {
		character.animationController.ChangeState(CharacterAnimationState.Idle);
	}
}

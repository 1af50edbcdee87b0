using UnityEngine;

/// <summary>
/// What a runner meets in the chase: a good thing (a pickup) or a bad one (an obstacle). The runner's
/// ChaseCharacterCollision scripts answer it and tell it by message.
/// </summary>
public class ChaseCollider : MonoBehaviour
{
	/// <summary>
	/// Good for pickups, Bad for obstacles. The runner's handlers decide what each one does.
	/// </summary>
	public enum CollisionType { Good, Bad }

	public CollisionType collisionType;
}

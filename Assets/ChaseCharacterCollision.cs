using UnityEngine;

/// <summary>
/// A runner's answer to what it runs into: each ChaseCollider its trigger meets goes to OnCollided.
/// </summary>
public class ChaseCharacterCollision : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
	{
		ChaseCollider collider = other.GetComponent<ChaseCollider>();
		if (collider != null)
		{
			OnCollided(collider);
		}
	}

	/// <summary>
	/// Override to react. Colliders without a ChaseCollider never reach here.
	/// </summary>
	protected virtual void OnCollided(ChaseCollider collider)
	{
	}
}

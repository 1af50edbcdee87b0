/*
 * Handles collisions with good colliders: it raises onHitPickup and then sends OnHitPlayer to the
 * collider.
 */
using UnityEngine;

public class ChasePickup : ChaseCharacterCollision {



    public static ChasePickup instance { get; private set; }

    void Awake()
    {
        // Whichever instance wakes last becomes the one reachable through instance.
        instance = this;
    }

		public event System.Action onHitPickup;
		
    protected override void OnCollided(ChaseCollider collider)
    {
        if (collider.collisionType == ChaseCollider.CollisionType.Good)
        {
			if(onHitPickup != null){
				onHitPickup();
			}
            collider.SendMessage("OnHitPlayer", SendMessageOptions.DontRequireReceiver);
        }
    }
}

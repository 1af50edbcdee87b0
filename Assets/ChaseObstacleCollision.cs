/*
 * Reacts only to bad colliders: it sends them an OnCollided message and then raises
 * OnHitBadCollider for listeners such as the progress manager.
 */
using UnityEngine;

public class ChaseObstacleCollision : ChaseCharacterCollision {

		public event System.Action OnHitBadCollider;
		
    protected override void OnCollided(ChaseCollider collider)
    {
        if (collider.collisionType == ChaseCollider.CollisionType.Bad)
        {
            // The message carries this component, so receivers such as obstacles and animators can
            // see who hit them.
            collider.SendMessage("OnCollided",this, SendMessageOptions.DontRequireReceiver);
			if(OnHitBadCollider != null){
				OnHitBadCollider();
			}
        }
    }
}

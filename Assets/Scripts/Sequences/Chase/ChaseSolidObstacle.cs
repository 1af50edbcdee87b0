/*
 * When the tagged character enters, pushes it one lane in moveDirection and takes dodgeChange
 * dodges from the chase progress, scaled by the failure curve.
 */
using UnityEngine;

namespace ChaseSequence{
public class ChaseSolidObstacle : MonoBehaviour {

		public string tagToTriggerOn = "Bertram";

		public int dodgeChange = 10;

		public int moveDirection = 1;

		public void OnTriggerEnter2D(Collider2D other){
			if(other.CompareTag(tagToTriggerOn) ){
				// The lane push happens even when the progress manager ignores the dodge loss
				// during its post-hit immunity.
				other.GetComponent<ChaseCharacterMover>().Move(moveDirection,true);
				ChaseProgressManager.instance.DodgeFailed(dodgeChange);
				
			}
		}
}
}

/*
 * Loops a default animation on the child named Sprite and switches to the collided state when an
 * obstacle-hit message arrives.
 */
using UnityEngine;

public class ChasePlayAnimationOnCollision : MonoBehaviour {

		const string collisionStateName = "Collided";
		const string startSTateName = "Default";

		Animator animator;
	
		void Awake () {
			animator = transform.Find("Sprite").GetComponent<Animator>();
			// The random normalized start time keeps several copies from animating in step.
			animator.Play(startSTateName,-1, Random.Range(0f,1.0f));
		}

		void OnCollided(ChaseCharacterCollision characterCollision){
			animator.Play(collisionStateName);
		}
	
}

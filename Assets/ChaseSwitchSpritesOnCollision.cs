/*
 * When the obstacle collision on this object reports a bad hit, shows the hit sprite in place of
 * the run sprite for switchDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class ChaseSwitchSpritesOnCollision : MonoBehaviour {

		public SpriteRenderer runRenderer;
		public SpriteRenderer hitRenderer;
		public float switchDuration = 0.2f;

		void Start(){
			GetComponent<ChaseObstacleCollision>().OnHitBadCollider += OnHitCollider;
		}
		void OnHitCollider(){
			print("triggered");
			// Stopping by name cancels a switch already running, so a second hit restarts the full
			// duration rather than being cut short by the first hit's timer.
			StopCoroutine("DoSwitch");
			StartCoroutine("DoSwitch");
			
		}
		IEnumerator DoSwitch(){
			runRenderer.enabled = false;
			hitRenderer.enabled = true;
			yield return new WaitForSeconds(switchDuration);
			runRenderer.enabled = true;
			hitRenderer.enabled = false;
			
		}
	
}

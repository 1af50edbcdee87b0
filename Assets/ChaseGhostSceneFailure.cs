/*
 * When the chase manager reports failure, brings the chase to a halt: it destroys the progress
 * manager component and eases the shared scroll speed down along an animation curve. The speed
 * taken from scrolling is handed to a sideways drift that Update applies to movers found by tag.
 * One list of movers drifts right and the other drifts left. OnChaseFailed fills both lists before
 * it sets hasBeenHit, and that flag gates both the drift in Update and any repeat handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChaseSequence;

public class ChaseGhostSceneFailure : MonoBehaviour {

		public AnimationCurve speedDecrease;
		List<ChaseCharacterMover>  moversToSpeedUp = new List<ChaseCharacterMover>();
		List<ChaseCharacterMover>  moversToSlowDown = new List<ChaseCharacterMover>();
		/// <summary>
		/// Set only after both mover lists are filled, so Update never drifts a half-built list.
		/// </summary>
		bool hasBeenHit = false;
		public string[] tagsOfmoversToSpeedUp;
		public string[] tagsOfmoversSpeedSlowDown;
		/// <summary>
		/// Multiplies horizontalSpeed to give the drift in units per second.
		/// </summary>
		float baseSpeed = 5.0f;
		float horizontalSpeed = 0.0f;

    void Update () {
		if(hasBeenHit){
			foreach(ChaseCharacterMover mover in moversToSpeedUp){
				// With horizontalSpeed 6 and baseSpeed 5, each mover here moves right 30 units per
				// second; the loop below moves its movers left by the same amount.
				mover.transform.Translate(new Vector3(horizontalSpeed * baseSpeed * Time.deltaTime,0));
			}
			foreach(ChaseCharacterMover mover in moversToSlowDown){
				mover.transform.Translate(new Vector3(-horizontalSpeed * baseSpeed * Time.deltaTime,0));
			}
		}
    }
	


		void Start(){
			// Needs ChaseProgressManager's Awake to have already set instance.
			ChaseProgressManager.instance.onChaseFailed += OnChaseFailed;
		}

		void OnChaseFailed(){
			// Repeated failure events after the first are ignored.
			if(!hasBeenHit){
				// Destroying the component also stops its running coroutines, so no further
				// dodges, difficulty changes or events come from it.
				Destroy(ChaseProgressManager.instance);
				StartCoroutine(WaitThenGotoNextScene());
			
				foreach(string tag in tagsOfmoversToSpeedUp){
					GameObject g = GameObject.FindGameObjectWithTag(tag);
					print(g.name);
					moversToSpeedUp.Add(GameObject.FindGameObjectWithTag(tag).GetComponent<ChaseCharacterMover>());
				}
				foreach(string tag in tagsOfmoversSpeedSlowDown){
					moversToSlowDown.Add(GameObject.FindGameObjectWithTag(tag).GetComponent<ChaseCharacterMover>());
				}
				hasBeenHit = true;

			}
		}

		IEnumerator WaitThenGotoNextScene(){
			float speed = ChaseSpeedController.instance.speed;
			print("start Speed : " + speed);
			// The callback scales the starting speed by the curve at t for scrolling and gives the
			// rest to horizontalSpeed, so the two always add up to the start speed: start 8 and
			// curve 0.25 give a scroll of 2 and a drift of 6.
			yield return StartCoroutine(pTween.To(speedDecrease.lastTime(),0f,speedDecrease.lastTime(), (t) => {
				ChaseSpeedController.instance.speed = speed * speedDecrease.Evaluate(t);
				horizontalSpeed = speed * (1- speedDecrease.Evaluate(t));
			}));
		}
}

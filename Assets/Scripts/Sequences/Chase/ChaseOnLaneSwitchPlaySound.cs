/*
 * Plays the given sound each time the sibling mover reports a lane change.
 */
using UnityEngine;

namespace ChaseSequence{
public class ChaseOnLaneSwitchPlaySound : MonoBehaviour {

		public SoundSource soundToTrigger;
		void Awake(){
			GetComponent<ChaseCharacterMover>().onChangedLane += OnSwitchLane;
		}


		void OnSwitchLane(){
			soundToTrigger.PlaySound();
		}
}
}

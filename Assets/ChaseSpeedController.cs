/*
 * Holds the shared scroll speed as a singleton and records the highest value ever set.
 */
using UnityEngine;

public class ChaseSpeedController : MonoBehaviour {

		public float startSpeed = 1.0f;
		float _speed;

		public static ChaseSpeedController instance {get; private set;}

		public float speed {
			get { return _speed; }
			set {
				if(value > highestSpeed){
					highestSpeed = value;
				}
				_speed = value;
			}
		}

		public float highestSpeed {get;private set;}
		void Awake(){
			speed = startSpeed;
			// Set again after the speed setter runs, so the recorded high is reset to exactly
			// startSpeed.
			highestSpeed = startSpeed;
			instance = this;
		}

}

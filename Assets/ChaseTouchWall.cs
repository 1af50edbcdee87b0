/*
 * Moves the mover up one lane on an Up Arrow press and down one lane on a Down Arrow press, once
 * per key press.
 */
using UnityEngine;
using ChaseSequence;

public class ChaseTouchWall : MonoBehaviour {

		public ChaseCharacterMover mover;
		float touchStartY;
		public float threshold = 0.05f;
		int fingerId = -1;
		void Update(){
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				mover.Move(-1);
			}
			if(Input.GetKeyDown(KeyCode.DownArrow)){
				mover.Move(1);
			} 

		}
	
	}

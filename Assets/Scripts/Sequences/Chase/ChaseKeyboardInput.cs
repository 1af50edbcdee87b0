/*
 * Moves the mover every frame while an arrow key is held; Up takes priority over Down.
 */
using UnityEngine;

namespace ChaseSequence{
public class ChaseKeyboardInput : MonoBehaviour {

		public ChaseCharacterMover mover;
		
		void Update(){
			if(Input.GetKey(KeyCode.UpArrow)){
				mover.Move(-1);
			}else if(Input.GetKey(KeyCode.DownArrow)){
				mover.Move(1);
			}
		}
}
}

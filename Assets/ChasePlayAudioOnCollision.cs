/*
 * Plays a random sound from the named audio category at this object when it receives a collision
 * message.
 */
using UnityEngine;

public class ChasePlayAudioOnCollision : MonoBehaviour {

		public string categoryName;
		void OnCollided(ChaseCharacterCollision characterCollision){
			ChaseAudioContainer.instance.PlaySoundFromCategory(categoryName,transform);
		}
}

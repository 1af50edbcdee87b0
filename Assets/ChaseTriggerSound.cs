/*
 * Plays the sound source when a collider with the chosen tag enters.
 */
using UnityEngine;

public class ChaseTriggerSound : MonoBehaviour {

	public string tagToTriggerOn;
	public SoundSource soundSource;
	void OnTriggerEnter2D(Collider2D other){
	    if(other.CompareTag(tagToTriggerOn)){
			soundSource.PlaySound();
		}
	}
}

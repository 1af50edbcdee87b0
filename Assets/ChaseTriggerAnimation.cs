/*
 * Plays the chosen clip once, by name and length, when a collider with the chosen tag enters.
 */
using UnityEngine;

public class ChaseTriggerAnimation : MonoBehaviour {

	public SpriteAnimator spriteAnimator;

	public AnimationClip clipToPlay;

	public string tagToTriggerOn = "Geoff";

	void OnTriggerEnter2D(Collider2D other){
	    if(other.tag == tagToTriggerOn){
			spriteAnimator.Play(clipToPlay.name,clipToPlay.length,false,0);
		}
	}
}

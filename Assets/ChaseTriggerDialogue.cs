/*
 * Runs the given dialogue on the named character when a collider with the chosen tag enters.
 */
using UnityEngine;

public class ChaseTriggerDialogue : MonoBehaviour {

	public string tagToTriggerOn;
	public string characterName;
	public Dialogue dialogue;
	
	void OnTriggerEnter2D(Collider2D other){
	    if(other.CompareTag(tagToTriggerOn)){
			CharacterManager.instance.GetCharacter(characterName).RunDialogue(dialogue);
		}
	}
}

/*
 * After delay seconds, runs a random dialogue from the named category on this object's dialogue
 * container.
 */
using UnityEngine;

public class ChaseRunDialogueOnStart : MonoBehaviour {

	public string categoryName;
	public float delay = 0.5f;
	void Start () {
		// Calls by method name, so renaming RunDialogue would break this call silently.
		Invoke("RunDialogue", delay);
	}
	
	void RunDialogue(){
		GetComponent<CharacterDialogueContainer>().RunRandomDialogue(categoryName);
	}
}

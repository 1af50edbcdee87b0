/*
 * On wake, enables the mouse hint object and disables the touch hint object.
 */
using UnityEngine;

public class ChaseHint : MonoBehaviour {

	public GameObject touchHint;
	public GameObject mouseHint;

	public float centerHeight = -2.429413f;


	void Awake(){
		mouseHint.SetActive(true);
		touchHint.SetActive(false);
	}

	
	
	
}

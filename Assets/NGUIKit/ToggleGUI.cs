/*
 * Holds an inspector-set game object list and an instance-shared static flag.
 */
using UnityEngine;

public class ToggleGUI : MonoBehaviour {
	
	public GameObject[] gameObjects;
	private static bool dontShow;
}

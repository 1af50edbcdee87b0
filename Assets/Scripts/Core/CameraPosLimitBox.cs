/*
 * Reads the world-space bounds of the attached 2D box collider once, in Start, and exposes them as
 * min and max x and y for the camera limiter to clamp against. Later moves or resizes of the
 * collider are not picked up.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CameraPosLimitBox : MonoBehaviour {
	[HideInInspector]
	public float minX;
	[HideInInspector]
	public float maxX;
	[HideInInspector]
	public float minY;
	[HideInInspector]
	public float maxY;

	BoxCollider2D boxCollider;

	// Use this for initialization
	void Start () {
		boxCollider = GetComponent <BoxCollider2D>();
		minX = boxCollider.bounds.min.x;
		maxX = boxCollider.bounds.max.x;
		minY = boxCollider.bounds.min.y;
		maxY = boxCollider.bounds.max.y;
			
	}
	
	// Update is called once per frame
	void Update () {

		
		
	}
}

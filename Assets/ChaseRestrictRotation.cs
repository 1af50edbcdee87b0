/*
 * Each frame, clamps the object's z rotation to within plus or minus angle degrees.
 */
using UnityEngine;

public class ChaseRestrictRotation : MonoBehaviour {

	public float angle = 5;
	Transform cachedTransform;

	void Start(){
		cachedTransform = transform;
	}
	void Update () {
		Vector3 euler = cachedTransform.eulerAngles;
		// eulerAngles reports 0 to 360 degrees, so 350 becomes -10 before the clamp.
		if(euler.z > 180f) euler.z -= 360f;
		euler.z = Mathf.Clamp(euler.z,-angle,angle);
		cachedTransform.eulerAngles = euler;
	}
}

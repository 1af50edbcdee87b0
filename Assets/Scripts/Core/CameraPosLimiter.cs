/*
 * Keeps the camera inside the bounds box found at Managers/CameraBounds, clamping its centre so
 * that the whole visible area stays within the box, not just the centre. Half-extents are
 * recomputed each Update from the orthographic size and the aspect ratio, and LateUpdate applies
 * the clamp.
 */
using UnityEngine;

public class CameraPosLimiter : MonoBehaviour {
	[HideInInspector]
	public CameraPosLimitBox camPosLim;
	private Camera cam;
	private Vector2 posV2;
	[HideInInspector]
	public float camSize;
	[HideInInspector]
	public float cameraHorizontalRadius;
	[HideInInspector]
	public float cameraVerticalRadius;
	[HideInInspector]
	public CameraAspectFixation aspectFix;

	// Use this for initialization
	void Start () {

		cam = GetComponent<Camera> ();
		aspectFix = GetComponent<CameraAspectFixation> ();

		camSize = cam.orthographicSize;

		cameraVerticalRadius = camSize;

		// Half-width comes from half-height and the aspect ratio: size 3.6 at 16:9 gives 3.6 / 9 *
		// 16 = 6.4.
		cameraHorizontalRadius = camSize / aspectFix.aspectHeight * aspectFix.aspectWidth;

		camPosLim = GameObject.Find ("Managers/CameraBounds").GetComponent<CameraPosLimitBox> ();
	}
	
	// Update is called once per frame
	void Update () {

		camSize = cam.orthographicSize;
		cameraVerticalRadius = camSize;
		cameraHorizontalRadius = camSize / aspectFix.aspectHeight * aspectFix.aspectWidth;
	}

	/// <summary>
	/// Runs after Update, so it acts on the position the panner has just set. The clamped position
	/// is written only while the panner reports a pan in progress.
	/// </summary>
	void LateUpdate()
	{

		posV2.x = Mathf.Clamp (transform.position.x, (camPosLim.minX + cameraHorizontalRadius), (camPosLim.maxX - cameraHorizontalRadius));

		posV2.y = Mathf.Clamp (transform.position.y, (camPosLim.minY + cameraVerticalRadius), (camPosLim.maxY - cameraVerticalRadius));


		if (cam.GetComponent<CameraPanner> ().isPanning)
			transform.position = new Vector3 (posV2.x, posV2.y, transform.position.z);
		
	}
}

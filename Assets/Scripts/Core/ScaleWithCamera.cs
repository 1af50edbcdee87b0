/*
 * Scales an object with the main camera's zoom, using the CameraZoomer on the object tagged
 * MainCamera. Update rescales only when the orthographic size has changed since the last rescale.
 * Scale grows by scaleUpPercent of the zoom-out fraction and shrinks by scaleDownPercent of the
 * zoom-in fraction.
 */
using UnityEngine;

public class ScaleWithCamera : MonoBehaviour {
	public float scaleUpPercent = 1.0f;
	public float scaleDownPercent;

	private float nativeOrthoSize = 3.6f;

	private CameraZoomer zoomer;

	private float previousOrthoSize;

	// Use this for initialization
	void Start () {
		zoomer = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraZoomer> ();

		if(zoomer != null)
			nativeOrthoSize = zoomer.nativeOrthoSize;
	}
	
	// Update is called once per frame
	void Update () {
		// previousOrthoSize starts at 0, so the first frame with a ready camera always rescales.
		// Until the zoomer's Start sets zoomCam, this is skipped.
		if (zoomer != null && zoomer.zoomCam != null && zoomer.zoomCam.orthographicSize != previousOrthoSize) {
			UpdateScale ();
		}
	}

	private void UpdateScale(bool forceUpdate = false) {
		float curScale = zoomer.zoomCam.orthographicSize / nativeOrthoSize;
		if (!Mathf.Approximately (curScale, 1.0f)) {
			if (curScale > 1.0f) {
				// With native 3.6 and size 5.4, diff is 0.5; a scaleUpPercent of 1 gives scale
				// 1.5, and 0.5 gives 1.25.
				float diff = (zoomer.zoomCam.orthographicSize - nativeOrthoSize) / nativeOrthoSize;
				diff = diff * scaleUpPercent;
				curScale = 1.0f + diff;
			} else if (curScale < 1.0f) {
				// Size 1.8 gives diff 0.5; with the default scaleDownPercent of 0 the scale stays
				// at 1.
				float diff = (nativeOrthoSize - zoomer.zoomCam.orthographicSize) / nativeOrthoSize;
				diff = diff * scaleDownPercent;
				curScale = 1.0f - diff;
			}
		}

		transform.localScale = new Vector3 (curScale, curScale, curScale);
		previousOrthoSize = zoomer.zoomCam.orthographicSize;
	}
}

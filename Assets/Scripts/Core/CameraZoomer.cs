/*
 * Eases the camera's orthographic size toward a target, and saves and restores position, target,
 * smoothing time and current size. Targets are given as multiples of zoomMultiplier (3.6).
 * SetTargetPoint stores the multiple and the timer settings, and Update runs SmoothDamp on the
 * size while isZooming is set. A timer clears isZooming zoomTime + 5 seconds after the target was
 * set.
 */
using UnityEngine;


public class CameraZoomer : SerialisationBehaviour {

	public float nativeOrthoSize = 3.6f;
	private float zoomMultiplier = 3.6f;
	private float zoomVelocity = 0.0f;
	private float zoomTime;

	[HideInInspector]
	public Camera zoomCam;
	[HideInInspector]
	public float cachedCameraZoom;
	[HideInInspector]
	public float targetCameraZoom;

	public bool isZooming;

	private bool beginTimer;
	private float count;
	

	public override void Start()
    {
		targetCameraZoom = cachedCameraZoom;
		isZooming = true;
		zoomTime = 0.0f;
		zoomCam = GetComponent<Camera> ();
		cachedCameraZoom = GetComponent<Camera> ().orthographicSize;
		targetCameraZoom = cachedCameraZoom;
		zoomTime = 0.0f;
		// Stores the current size as a multiple, so size 3.6 becomes 1.0 and the first Update aims
		// at the size the camera already has.
		targetCameraZoom = targetCameraZoom/zoomMultiplier;
		count = 0.0f;
		base.Start();
	}

	public void countTime()
	{
		if (beginTimer) 
		{
			if (count < zoomTime + 5.0f) 
			{
				count += Time.deltaTime;
			}

			if (count >= (zoomTime + 5.0f)) 
			{
				beginTimer = false;
				count = 0.0f;
				isZooming = false;
			}
		}
	}
	
	// Update is called once per frame
	private void Update () {

		if (isZooming) 
		{
			countTime ();

			// A target of 1.5 means an orthographic size of 1.5 * 3.6 = 5.4. cachedCameraZoom
			// carries the last size into the next frame's SmoothDamp.
			zoomCam.orthographicSize = Mathf.SmoothDamp (cachedCameraZoom, targetCameraZoom * zoomMultiplier, ref zoomVelocity, zoomTime);

			cachedCameraZoom = zoomCam.orthographicSize;
		}

	}

	/// <summary>
	/// zoom is a multiple of zoomMultiplier, not an orthographic size. This restarts the timer but
	/// leaves isZooming as it is.
	/// </summary>
	public void SetTargetPoint(float zoom, float zoomTime) 
	{
		targetCameraZoom = zoom; 
		beginTimer = true;
		count = 0.0f;
		this.zoomTime = zoomTime;
	}

    /// <summary>
    /// Token order matches GetSerialisedString: position, target multiple, zoom time, current size.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens)
    {
        transform.position = SerialisationUtility.DeserialiseVector3(tokens[0]);
        targetCameraZoom = SerialisationUtility.DeserialiseFloat(tokens[1]);
        zoomTime = SerialisationUtility.DeserialiseFloat(tokens[2]);
        cachedCameraZoom = SerialisationUtility.DeserialiseFloat(tokens[3]);
    }

    public override string GetSerialisedString()
    {
        string output = SerialisationUtility.Serialise(transform.position);
        output += serialisationSeparator;
        output += SerialisationUtility.Serialise(targetCameraZoom);
        output += serialisationSeparator;
        output += SerialisationUtility.Serialise(zoomTime);
        output += serialisationSeparator;
        output += SerialisationUtility.Serialise(cachedCameraZoom);
        return output;
    }

    public override bool IsSingleInstance
    {
        get { return false; }
    }
}

/*
 * Sets the camera tagged MainCamera zooming to targetZoom, using panTime as the zoom duration, and
 * ends the event in the same call without waiting for the zoom.
 */
using UnityEngine;

public class CameraZoomStoryEvent : StoryEvent
{
	public float targetZoom;
	private float startZoom;
	private float zoomMultiplier;
	
	//CAMERA PAN & ZOOM
	public float panTime = 1.0f;
	

	public override void OnEventEnter()
	{
		CameraZoomer camZoomer = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraZoomer>();
		startZoom = camZoomer.cachedCameraZoom;
		camZoomer.isZooming = true;
		camZoomer.SetTargetPoint(targetZoom, panTime);
		
		
		manager.EndCurrentEvent(this);
		Debug.Log("did a zoom");
	}


		public override string description
		{
			get
			{
				return targetZoom + "x zoom over " + panTime + " seconds";
			}
		}
}

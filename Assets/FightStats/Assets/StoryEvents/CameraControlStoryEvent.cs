/*
 * Zooms and/or pans the main camera as one story step. The three flags choose which parts run, and
 * the zoom level and 2D point go to the CameraZoomer and CameraPanner components on the object
 * named "Main Camera". The event ends in the same call, so the camera motion continues without
 * this event waiting for it.
 */
using UnityEngine;

public class CameraControlStoryEvent : StoryEvent
{
    public bool ZoomCamera;
    public bool PanCamera;    
    public bool FocusOnTarget;
    public string CameraTargetName;
    private Transform CameraTargetTransform;

    private CameraZoomer camZoomer;
    private CameraPanner camPanner;
    public float zoom = 1.0f;
    public Vector2 panCoordinates;

    //CAMERA PAN & ZOOM
    public float zoomTime = 0.5f;
    public float panTime = 0.5f;
    
    
    public override void OnEventEnter()
    {
        if (ZoomCamera)
        {
            camZoomer = GameObject.Find("Main Camera").GetComponent<CameraZoomer>();
            camZoomer.isZooming = true;
            camZoomer.SetTargetPoint(zoom, zoomTime);
        }


        if (PanCamera)
        {
            camPanner = GameObject.Find("Main Camera").GetComponent<CameraPanner>();

            if (FocusOnTarget)
            {
                if (!string.IsNullOrEmpty(CameraTargetName))
                {
                // When a target name is given, the named object's x and y replace panCoordinates;
                // with no name, the inspector value of panCoordinates is kept.
                CameraTargetTransform = GameObject.Find(CameraTargetName).GetComponent<Transform>();
                Debug.Log("camera pan to " + CameraTargetTransform.position.x + " " + CameraTargetTransform.position.y);
                panCoordinates = new Vector2 (CameraTargetTransform.position.x, CameraTargetTransform.position.y);
                }

                if (string.IsNullOrEmpty(CameraTargetName))
                {
                    Debug.Log("You didn't name a target. Setting to default coordinates");
                    camPanner.SetTargetPoint(panCoordinates, panTime);
                }
                }

            camPanner.isPanning = true;                        
            camPanner.SetTargetPoint(panCoordinates, panTime);
      
        }
        // The event ends in the same call that hands over the targets, so it never waits for
        // zoomTime or panTime to pass.
        manager.EndCurrentEvent(this);
    }


        public override string description
        {
            get
            {
                return "to " + panCoordinates + " : " + panTime +"s & "+ zoom +"x zoom :" + zoomTime + "s";
            }
        }
}

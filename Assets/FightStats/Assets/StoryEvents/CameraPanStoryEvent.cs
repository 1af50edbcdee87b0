/*
 * Starts a pan of the camera tagged MainCamera toward panTargetPoint over panTime seconds, then
 * ends at once without waiting for the pan.
 */
using UnityEngine;

public class CameraPanStoryEvent : StoryEvent
{
    public Vector2 panTargetPoint;
    //CAMERA PAN & ZOOM
    public float panTime = 1.0f;
    private Transform startPoint;
    private Vector2 startPointVec;

    public override void OnEventEnter()
    {
        // The camera is found by tag rather than by object name, so any camera tagged MainCamera
        // works.
        CameraPanner camPanner = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraPanner>();
        startPoint = camPanner.cachedTransform;
        camPanner.isPanning = true;

        startPointVec = new Vector2(startPoint.position.x, startPoint.position.y);

        camPanner.SetTargetPoint(panTargetPoint, panTime);


        manager.EndCurrentEvent(this);
    }


        public override string description
        {
            get
            {
                return "to " + panTargetPoint + " over " + panTime + " seconds";
            }
        }
}

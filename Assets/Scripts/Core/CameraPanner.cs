/*
 * Moves the camera's transform smoothly toward a 2D target point while keeping its current depth,
 * and saves and restores position, target and pan time through the serialisation base.
 * SetTargetPoint sets the target and either snaps at once or starts a timer. Update eases toward
 * the target with SmoothDamp while isPanning is set. It stops when x and y reach the target or
 * when the timer runs out.
 */
using UnityEngine;

public class CameraPanner : SerialisationBehaviour {
	[HideInInspector]
	public Transform cachedTransform;
	private Vector3 panVelocity = Vector3.zero;
	private Vector3 target;
	private float panTime;

	public bool isPanning;

	private bool beginTimer;
	private float panCount;

    public override void Start()
    {
		cachedTransform = transform;
		target = cachedTransform.position;
		this.panTime = 0.0f;
		this.panCount = 0.0f;
		base.Start();
	}

	/// <summary>
	/// A fallback stop: once panTime + 5 seconds of frame time has built up, the pan ends even if
	/// the target was not reached. For example, a panTime of 2 ends it after 7 seconds.
	/// </summary>
	public void panCountTime()
	{
		if (beginTimer) {
			if (panCount < panTime + 5.0f) {
				panCount += Time.deltaTime;
			}
			if (panCount >= panTime + 5.0f) {
				beginTimer = false;
				panCount = 0.0f;
				isPanning = false;
			}
		}
	}
	
	void Update () {
		if (isPanning) {
			panCountTime ();
			cachedTransform.position = Vector3.SmoothDamp(cachedTransform.position, target, ref panVelocity, panTime);

			// Only x and y are compared, because the target keeps the z it already had.
			if (UMathf.Approx(cachedTransform.position.x - target.x, 0) && UMathf.Approx(cachedTransform.position.y - target.y, 0)) {
				isPanning = false;
			}
		}
	}

	public void SetTargetPoint(Vector2 point, float panTime) {

		target = new Vector3(point.x, point.y, target.z);
		// A zero pan time puts the camera on the target within this call and ends any pan in
		// progress.
		if (panTime == 0.0f) {
			isPanning = false;
			cachedTransform.position = target;
		} else {
			beginTimer = true;
			panCount = 0.0f;
			this.panTime = panTime;
		}
    }

    /// <summary>
    /// Token order is position, target, pan time, matching GetSerialisedString.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens)
    {
        transform.position = SerialisationUtility.DeserialiseVector3(tokens[0]);
        target = SerialisationUtility.DeserialiseVector3(tokens[1]);
        panTime = SerialisationUtility.DeserialiseFloat(tokens[2]);
    }

    public override string GetSerialisedString()
    {
        string output = SerialisationUtility.Serialise(transform.position);
        output += serialisationSeparator;
        output += SerialisationUtility.Serialise(target);
        output += serialisationSeparator;
        output += SerialisationUtility.Serialise(panTime);
        return output;
    }

    public override bool IsSingleInstance
    {
        get { return false; }
    }
}

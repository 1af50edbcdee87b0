/*
 * Holds a character's eight-way facing and mirrors its Spine body and optional head to match left
 * or right. Headings are numbered clockwise from N = 0 to NW = 7. SetHeading stores a new value
 * and raises onHeadingChanged, while flipBody and flipHead turn the transforms by setting a yaw of
 * 0 or 180 degrees. Start finds the skeleton and the child named Head, then restores a saved
 * heading and its flip if cachedHeading holds one. heading and cachedHeading are the two values
 * that serialisation writes and reads.
 */
using UnityEngine;
using System;
using Spine.Unity;

public class CharacterHeading : SerialisationBehaviour
{
    public enum Heading
    {
        N = 0, NE = 1, E = 2, SE = 3, S = 4, SW = 5, W = 6, NW = 7
    }

	public enum HorizontalHeading : int
	{
        Left,
        Right
	}

	[HideInInspector]
	public enum VerticalHeading : int
	{
		North,
		South
	}

    public Heading startHeading = Heading.E;
    public int currentHeading;

	/// <summary>
	/// -1 means no stored heading. Any other value is applied in Start in place of startHeading.
	/// </summary>
	public int cachedHeading = -1;

	/// <summary>
	/// Last body rotation. Its x and z are kept when the yaw is set, so only the left-right mirror
	/// changes.
	/// </summary>
	private Vector3 cachedBodyRotation = new Vector3();
	
	private Character character;

    private Transform bodyAnimTransform;
	private Transform headTransform;

	[HideInInspector]
	public SkeletonAnimation bodyAnimator;
	[HideInInspector]
	public FrontBackHead frontBackHead;

    public event Action onHeadingChanged;

    public int heading { get; private set; }
    /// <summary>
    /// Values below S (N, NE, E, SE) count as Right, and S, SW, W and NW count as Left, so straight
    /// north faces right and straight south faces left.
    /// </summary>
    public HorizontalHeading horizontalHeading { get { return heading < (int)Heading.S ? HorizontalHeading.Right : HorizontalHeading.Left; } }
    /// <summary>
    /// Only N, NE and NW count as North; E and W count as South.
    /// </summary>
    public VerticalHeading verticalHeading { get { return heading == (int)Heading.N || heading == (int)Heading.NE || heading == (int)Heading.NW ? VerticalHeading.North : VerticalHeading.South; } }
    public void SetHeading(int newHeading)
    {
        // Setting the same heading again is ignored, so listeners are not called twice. This only
        // changes data and does not rotate any transform.
        if (heading == newHeading)
            return;

        heading = newHeading;

		cachedHeading = heading;

        if (onHeadingChanged != null)
            onHeadingChanged();
    }

	public void flipHead()
	{
		if (horizontalHeading == HorizontalHeading.Right) {
			headTransform.localRotation = Quaternion.Euler(headTransform.localEulerAngles.x , 0f, headTransform.localEulerAngles.z);
		}
		else
		{
			headTransform.localRotation = Quaternion.Euler(headTransform.localEulerAngles.x , 180f, headTransform.localEulerAngles.z);
		}
	}

	/// <summary>
	/// Does nothing without a body skeleton. The head checks read the quaternion's y component, not
	/// an angle, and call flipHead when its sign points the other way.
	/// </summary>
	public void flipBody()
	{
		if (horizontalHeading == HorizontalHeading.Right)
		{
			if (bodyAnimator != null)
			{
				bodyAnimTransform.localRotation = Quaternion.Euler(cachedBodyRotation.x , 0f, cachedBodyRotation.z);

                cachedBodyRotation = new Vector3(bodyAnimTransform.localEulerAngles.x, bodyAnimTransform.localEulerAngles.y, bodyAnimTransform.localEulerAngles.z);

                // frontBackHead is taken from the head transform, so a non-null value here means
                // headTransform is set as well.
                if (frontBackHead != null)
                {
                    if (frontBackHead.usingLayeredHeads)
                    {
                        frontBackHead.swapHeadZ(false);
                    }

                    if (headTransform.localRotation.y > 0.0)
                    {
                        flipHead();
                    }
                }
            }
		}
		else
		{
			if (bodyAnimator != null)
			{
				bodyAnimTransform.localRotation = Quaternion.Euler(cachedBodyRotation.x , 180f, cachedBodyRotation.z);

                cachedBodyRotation = new Vector3(bodyAnimTransform.localEulerAngles.x, bodyAnimTransform.localEulerAngles.y, bodyAnimTransform.localEulerAngles.z);
                if (frontBackHead != null)
                {
                    if (frontBackHead.usingLayeredHeads)
                    {
                        frontBackHead.swapHeadZ(true);
                    }
                }

                if (headTransform != null && headTransform.localRotation.y < 0.0)
                {
                    flipHead();
                }
            }
		}
	}

    public override void Start()
    {
		if (GetComponentInChildren<SkeletonAnimation> () != null) {
						bodyAnimator = GetComponentInChildren<SkeletonAnimation> ();
				}

				if (bodyAnimator != null) {

						bodyAnimTransform = bodyAnimator.gameObject.GetComponent<Transform> ();

			cachedBodyRotation = new Vector3(bodyAnimTransform.localEulerAngles.x, bodyAnimTransform.localEulerAngles.y, bodyAnimTransform.localEulerAngles.z);
				}

		if(transform.FindChild("Head")) {
			headTransform = transform.FindChild ("Head").GetComponent<Transform>();
			frontBackHead = headTransform.GetComponent<FrontBackHead> ();
		}

		base.Start();
		// Runs after base.Start. A restored heading is assigned directly, so onHeadingChanged is
		// not raised.
		if (cachedHeading != -1) {
			heading = cachedHeading;
			flipBody();
		}
		else 
			heading = (int)startHeading;
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        heading = SerialisationUtility.DeserialiseInt(tokens[0]);
		cachedHeading = SerialisationUtility.DeserialiseInt(tokens[1]);
    }

    public override string GetSerialisedString()
    {
        string output = SerialisationUtility.Serialise(heading);
		output += serialisationSeparator;
		output += SerialisationUtility.Serialise(cachedHeading);
        return output;
    }

    public override bool IsSingleInstance
    {
        get { return false; }
    }
}

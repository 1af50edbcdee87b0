/*
 * Each frame, moves the carried object to local z 0.5 or -0.5 according to the parent
 * CharacterHeading's cached heading.
 */
using UnityEngine;

public class CarryObjectFlipper : MonoBehaviour
{
    private Transform carryObject;
    private CharacterHeading heading;
    private MoveStateAnimator moveStateAnimator;
    private bool FacingN;
    
    // Use this for initialization
	void Start ()
    {
            heading = transform.GetComponentInParent<CharacterHeading>();
            moveStateAnimator = transform.GetComponentInParent<MoveStateAnimator>();
            carryObject = transform.GetComponent<Transform>();
            // Removing before adding keeps checkHeading from being attached to the event twice.
            heading.onHeadingChanged -= checkHeading;
            heading.onHeadingChanged += checkHeading;
	}

    public void checkHeading()
    {
    }

	// Update is called once per frame
	void Update () 
    {
        // Headings NE, W, S, N and SW give z 0.5; E, SE and NW give -0.5; any other heading leaves
        // the last position in place.
        if(heading.cachedHeading == (int)CharacterHeading.Heading.NE||heading.cachedHeading == (int)CharacterHeading.Heading.W ||heading.cachedHeading ==(int)CharacterHeading.Heading.S ||heading.cachedHeading == (int)CharacterHeading.Heading.N||heading.cachedHeading ==(int)CharacterHeading.Heading.SW)
        {
            carryObject.transform.localPosition = new Vector3(0,0,0.5f);
        }
        else if(heading.cachedHeading == (int)CharacterHeading.Heading.E||heading.cachedHeading ==(int)CharacterHeading.Heading.SE||heading.cachedHeading ==(int)CharacterHeading.Heading.NW)
        {
            carryObject.transform.localPosition = new Vector3(0,0,-0.5f);
        }
	}
}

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
            heading.onHeadingChanged -= checkHeading;
            heading.onHeadingChanged += checkHeading;
	}

    public void checkHeading()
    {
    }

	// Update is called once per frame
	void Update () 
    {
        if(heading.cachedHeading == 1||heading.cachedHeading == 6 ||heading.cachedHeading ==4 ||heading.cachedHeading == 0||heading.cachedHeading ==5)
        {
            carryObject.transform.localPosition = new Vector3(0,0,0.5f);
        }
        else if(heading.cachedHeading == 2||heading.cachedHeading ==3||heading.cachedHeading ==7)
        {
            carryObject.transform.localPosition = new Vector3(0,0,-0.5f);
        }
	}
}

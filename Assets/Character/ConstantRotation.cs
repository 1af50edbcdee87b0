/*
 * Spins the object every frame about each enabled local axis at a whole number of degrees per
 * second. Each speed can instead be picked at random once, on Awake, from a min/max range.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour {
    public bool RotateX;  
    public bool RotateY;  
    public bool RotateZ;
    public bool RandomX;
    public bool RandomY;
    public bool RandomZ;

    public int Xspeed;
    public int Yspeed;
    public int Zspeed;
    public Vector2 XspeedRange;
    public Vector2 YspeedRange;
    public Vector2 ZspeedRange;
	// Use this for initialization
	void Start () {
	
	}

    void Awake()
    {
       
        if (RandomX == true && RotateX == true)
            {
                // Random.Range with floats returns a value between x and y, which is then rounded
                // to an int, so a range of (10, 20) can give any speed from 10 to 20.
                Xspeed = Mathf.RoundToInt(Random.Range(XspeedRange.x, XspeedRange.y));
            }
            if (RandomY == true && RotateY == true)
            {
                Yspeed = Mathf.RoundToInt(Random.Range(YspeedRange.x, YspeedRange.y));
            }
            if (RandomZ == true && RotateZ == true)
            {
                Zspeed = Mathf.RoundToInt(Random.Range(ZspeedRange.x, ZspeedRange.y));
            }
        
    }
	// Update is called once per frame
	void Update ()
    {
        if (RotateX)
        {
            transform.Rotate(Xspeed * Time.deltaTime, 0f, 0f);
        }
        if (RotateY)
        {
            transform.Rotate(0f, Yspeed * Time.deltaTime, 0f);
        }
        if (RotateZ)
        {
            transform.Rotate(0f, 0f, Zspeed * Time.deltaTime);
        }
	}
}

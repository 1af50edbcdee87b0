/*
 * Draws a wireframe cube or sphere in the editor at this object's position, in the chosen colour
 * and scale, when the object is selected, or at all times if alwaysShow is set.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour {
    public bool alwaysShow;

    public Color colour = new Color(1f, 0f, 0f, 1f);

    public enum GizmoType { sphere, cube };
    public GizmoType gizmoType;

    [Range(0, 10)]
    public float scale;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmosSelected()
    {
        if(gizmoType == GizmoType.cube)
        {
            Gizmos.color = colour;
            // For the cube, scale is the full edge length; for the sphere below it is the radius.
            // A scale of 2 therefore gives a 2-unit cube but a sphere 4 units wide.
            Gizmos.DrawWireCube(transform.position, new Vector3(scale, scale, scale));
        }

        if (gizmoType == GizmoType.sphere)
        {
            Gizmos.color = colour;
            Gizmos.DrawWireSphere(transform.position, scale);
        }
       
    }

    void OnDrawGizmos()
    {
        if(alwaysShow)
        {
            if (gizmoType == GizmoType.cube)
            {
                Gizmos.color = colour;
                Gizmos.DrawWireCube(transform.position, new Vector3(scale, scale, scale));
            }

            if (gizmoType == GizmoType.sphere)
            {
                Gizmos.color = colour;
                Gizmos.DrawWireSphere(transform.position, scale);
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Assigns the attach particles sorting layer to a particle system.
/// </summary>
public class AssignSortingLayer : MonoBehaviour 
{
    /// <summary>
    /// The name of the sorting layer.
    /// </summary>
    public string layerName = "Middleground";

    /// <summary>
    /// Runs in the editor when the component is added or reset, so the layer shows before play.
    /// </summary>
    void Reset()
    {        
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = layerName;
    }

	// Use this for initialization
	void Start () 
    {
        GetComponent<Renderer>().sortingLayerName = layerName;
	}	
}

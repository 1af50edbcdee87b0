using UnityEngine;

/// <summary>
/// Holds only Inspector data; Start and Update do nothing.
/// </summary>
public class PreviewMode : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public string cutsceneName;

	public float threshold = 30f;
}

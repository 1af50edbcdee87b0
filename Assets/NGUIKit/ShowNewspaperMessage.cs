using UnityEngine;

/// <summary>
/// Show newspaper message, can be kept alive between level loads
/// </summary>

public class ShowNewspaperMessage : MonoBehaviour {
	
	public void Persist()
	{
		// Passing the component keeps its whole GameObject across scene loads.
		DontDestroyOnLoad(this);
	}
}

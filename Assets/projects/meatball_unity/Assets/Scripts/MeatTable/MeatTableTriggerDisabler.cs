using UnityEngine;

public class MeatTableTriggerDisabler : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		// Found on this object or a parent; if none, both methods do nothing.
		MTSB = GetComponentInParent<MeatTableSpriteButton> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Blocks clicks on that button until enableMTSB is called.
	/// </summary>
	public void disableMTSB()
	{
		if (MTSB != null) 
		{
			MTSB.clickable = false;
		}
	}

	public void enableMTSB()
	{
		if (MTSB != null) 
		{
			MTSB.clickable = true;
		}
	}

	private MeatTableSpriteButton MTSB;
}

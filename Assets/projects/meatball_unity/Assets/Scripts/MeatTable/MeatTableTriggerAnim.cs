/*
 * Sets one animator parameter whenever the MeatTableSpriteButton on the same object is clicked,
 * using triggerValue for int, float and bool parameters.
 */
using UnityEngine;

public class MeatTableTriggerAnim : MonoBehaviour
{
	public TriggerType triggerType;

	[Tooltip ("The name of the parameter to affect")]
	public string Parameter;

	[Tooltip("The value of the affected parameter. For Bool, 0 == false")]
	public float triggerValue;

	public enum TriggerType
	{
		Trigger,
		Int,
		Float,
		Bool
	}

	// The animator we want to test the parameters of
	public Animator animatorToTrigger;

	private MeatTableSpriteButton MTSB;

	// Use this for initialization
	void Start () 
	{
		MTSB = GetComponent<MeatTableSpriteButton> ();
		// Start requires the button component on this object; the subscription is never removed.
		MTSB.meatButtonClicked += doAnimTrigger;
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public void doAnimTrigger()
	{
		if (animatorToTrigger != null) 
		{
			if (triggerType == TriggerType.Trigger) 
			{
				animatorToTrigger.SetTrigger (Parameter);
			}

			if (triggerType == TriggerType.Int) 
			{
				// The cast drops the fraction; e.g. 2.7 sets 2.
				animatorToTrigger.SetInteger (Parameter, (int)triggerValue);
			}

			if (triggerType == TriggerType.Float) 
			{
				animatorToTrigger.SetFloat (Parameter, triggerValue);
			}

			if (triggerType == TriggerType.Bool) 
			{
				// Only exactly 0 gives false; e.g. 0.5 sets true.
				if (triggerValue == 0) 
				{
					animatorToTrigger.SetBool (Parameter, false);
				} 
				else 
				{
					animatorToTrigger.SetBool (Parameter, true);
				}
			}
		}
		else
		{
			Debug.Log (transform.name + " has no animator attached");
		}
	}
}

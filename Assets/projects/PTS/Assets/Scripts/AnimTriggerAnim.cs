using UnityEngine;

public class AnimTriggerAnim : MonoBehaviour 
{
	public SpriteAnimationParamaters animator;

	public enum ParameterType
	{
		Trigger,    
		Bool,       
		Int,        
		Float       
	}

	/// <summary>
	/// Picks which field goes out with Label; Trigger sends Label alone.
	/// </summary>
	public ParameterType parameterType;

	public string Label;

	public bool Bool;

	public int Int;

	public float Float;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	// For use in the editor to trigger other animations on mouse click
	public void TriggerOtherAnimation ()
	{
		// Set first, whatever parameterType is, even if no branch below matches.
		animator.BeenTriggered = true; 

		if(parameterType == ParameterType.Bool)
			animator.setBool(Label, Bool);

		if(parameterType == ParameterType.Float)
			animator.setFloat(Label, Float);

		if(parameterType == ParameterType.Int)
			animator.setInt(Label, Int);

		if(parameterType == ParameterType.Trigger)
			animator.setTrigger(Label);
	}

	/// <summary>
	/// Acts only for the Bool type; the argument replaces the serialized Bool.
	/// </summary>
	public void TriggerOtherBool(bool AnimBool)
	{
		if(parameterType == ParameterType.Bool)
			animator.setBool(Label, AnimBool);
	}
}

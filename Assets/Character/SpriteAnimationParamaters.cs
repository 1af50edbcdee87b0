using UnityEngine;

/// <summary>
/// Sets its Animator's parameters for the story and animation events; BeenTriggered records that it has been set.
/// </summary>
[RequireComponent(typeof(Animator))]
public class SpriteAnimationParamaters : MonoBehaviour
{
	/// <summary>
	/// Only stored here; nothing in this class sets it.
	/// </summary>
	public bool BeenTriggered;

	/// <summary>
	/// Fetched on every call; RequireComponent guarantees an Animator exists.
	/// </summary>
	public void setBool(string label, bool value)
	{
		GetComponent<Animator>().SetBool(label, value);
	}

	public void setFloat(string label, float value)
	{
		GetComponent<Animator>().SetFloat(label, value);
	}

	public void setInt(string label, int value)
	{
		GetComponent<Animator>().SetInteger(label, value);
	}

	public void setTrigger(string label)
	{
		GetComponent<Animator>().SetTrigger(label);
	}
}

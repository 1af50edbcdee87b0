using UnityEngine;

/// <summary>
/// Inspect activate play sound - attach to an inspect popup prefab
/// When the inspect popup is activated, play the sound
/// </summary>

public class InspectActivatePlaySound : MonoBehaviour
{
	public SoundSource source;
	
	/// <summary>
	/// source must be assigned; a null source throws here.
	/// </summary>
	public void OnInspectActivated()
	{
		// Play the sound
		source.PlaySound();
	}
}

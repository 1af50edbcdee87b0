using UnityEngine;

/// <summary>
/// Inspect next slide play sound - attach to an inspect popup prefab
/// When the inspect popup changes slide, play the sound
/// </summary>

public class InspectNextSlidePlaySound : MonoBehaviour
{
	public SoundSource source;
	
	/// <summary>
	/// source must be assigned; a null source throws here.
	/// </summary>
	public void OnInspectChangeSlide()
	{
		// Play the sound
		source.PlaySound();
	}
}

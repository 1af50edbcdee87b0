using UnityEngine;

/// <summary>
/// A sound in the world: plays its clip where it stands, at its volume times the game's sound volume.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundSource : MonoBehaviour
{
	public AudioClip clip;
	public float volume = 1f;

	public void PlaySound()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		// The clip's volume is scaled by the global sound volume, for example 0.5 × 0.8 = 0.4.
		source.volume = volume * NGUITools.soundVolume;
		source.Play();
	}

	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
	}
}

using UnityEngine;

/// <summary>
/// Plays clips through its AudioSource for AudioPool. A player handed out by the pool stays with its owner;
/// the pool's own players are free again when their clip ends.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	/// <summary>
	/// PlayAudio never picks a held player, and nothing here clears the flag.
	/// </summary>
	public bool held { get; set; }

	public bool isPlaying
	{
		get { return GetComponent<AudioSource>().isPlaying; }
	}

	public void Play(AudioClip clip, float volume, float pitch)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}

	/// <summary>
	/// Plays the clip; the player is not given back to the pool.
	/// </summary>
	public void PlayWithoutRelease(AudioClip clip, float volume, float pitch)
	{
		// The player is marked held before it plays, so the pool cannot give it out for another
		// clip.
		held = true;
		Play(clip, volume, pitch);
	}

	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
	}
}

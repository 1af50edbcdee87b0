/*
 * Shows a movie texture on the child named PlaybackArea and plays its audio through that child's
 * AudioSource, quickly turning off any music controller. It then loads levelToGoTo once the
 * movie's duration has elapsed or Fire1 is pressed.
 */
using UnityEngine;
using System.Collections;

public class CutscenePlayer : MonoBehaviour
{
	public string moviePath;

	public MovieTexture movieTexture;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (Playback ());

	
	}

	IEnumerator Playback()
	{
		transform.Find ("PlaybackArea").GetComponent<Renderer> ().material.mainTexture = movieTexture;
		AudioSource source = transform.Find ("PlaybackArea").GetComponent<AudioSource> ();
		source.clip = movieTexture.audioClip;
		movieTexture.Play ();
		source.volume = NGUITools.soundVolume;
		source.Play ();

		MusicController player = GameObject.FindObjectOfType<MusicController> ();
		if (player != null)
			player.TurnOffFast ();

		float time = 0;
		while (time <= movieTexture.duration)
		{
			time+= Time.deltaTime;
			// The button is checked only after yielding, so at least one frame passes before a
			// press can skip the movie.
			yield return 0;
			if(Input.GetButtonDown("Fire1"))
				break;
		}

		LevelLoadManager.LoadLevel (levelToGoTo, false);
	}

    public string levelToGoTo = string.Empty;
    public Color backgroundColor = Color.black;
}

using UnityEngine;
using System;

// SettingsMenuController
// Handles settings menu logic

public class SettingsMenuController : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// PlayerPrefs key names. Changing one loses values players have already saved.
	/// </summary>
	public const string soundEffectsEnabledKey = "Sound";
	public const string musicEnabledKey = "MusicEnabled";
	public const string subtitlesEnabledKey = "SubtitlesEnabled";
	const string websiteURL = "www.game-website.example";
	#endregion

	#region Public Members

	// Checkbox sprites
	public UI2DSprite soundEffectsCheckbox;
	public UI2DSprite musicCheckbox;
	public UI2DSprite subtitlesCheckbox;

	#endregion

	#region Public Methods

	void Awake()
	{
		// Set UI to reflect current game settings - nasty stuff,
		// can't do this in start unfortunately as the settings
		// are set correctly after the GUI start event has run.
		SoundEffectsButtonPressed();
		// A toggle run twice leaves the setting as it was but updates its checkbox. Any volume
		// above 0 comes back as 1, for example 0.4 goes to 0, then to 1.
		SoundEffectsButtonPressed();
		MusicButtonPressed();
		MusicButtonPressed();
	}

	void Start()
	{
		SubtitlesButtonPressed();
		// Subtitles are toggled twice as well, so PlayerPrefs keeps its value and the checkbox and
		// DialogueManager match it.
		SubtitlesButtonPressed();
	}
		
	// Fired when the 'Sounds' is pressed
	public void SoundEffectsButtonPressed()
	{
		// If volume greater than 0, turn it to 0,
		// otherwise turn it to 1
		if (NGUITools.soundVolume>0)
		{
			NGUITools.soundVolume = 0;
			// The checkbox sprite is shown only while the setting is on.
			soundEffectsCheckbox.enabled = false;
		}
		else
		{
			NGUITools.soundVolume = 1;
			soundEffectsCheckbox.enabled = true;
		}
	}

	// Fired when credits button is pressed
	public void CreditsButtonPressed()
	{
		// This uses the same save order as PauseMenuController.QuitToMainMenu before leaving the
		// level.
		if (SaveGameInfoHandler.instance != null)
			SaveGameInfoHandler.instance.SerialiseAndDestroy();
		if (SerialisationManager.instance != null)
		{
			SerialisationManager.instance.Save();
			Destroy(SerialisationManager.instance.gameObject);
		}
		LevelLoadManager.LoadLevel("CreditsMenu", false);
	}

	// Fired when the 'Music' is pressed
	public void MusicButtonPressed()
	{
		// A missing key counts as 1, so music is on until a player turns it off.
		if (PlayerPrefs.GetInt(musicEnabledKey, 1)==1)
		{
			PlayerPrefs.SetInt(musicEnabledKey, 0);
			musicCheckbox.enabled = false;
			MusicController.musicEnabled = false;
		}
		else
		{
			PlayerPrefs.SetInt (musicEnabledKey, 1);
			musicCheckbox.enabled = true;
			MusicController.musicEnabled = true;
		}
	}

	// Fired when the 'Subtitles' is pressed
	public void SubtitlesButtonPressed()
	{
		// A missing key counts as 1, so subtitles start on. DialogueManager may be absent, for
		// example in a menu scene, and then only the preference changes.
		if (PlayerPrefs.GetInt(subtitlesEnabledKey, 1)==1) 
		{
			// No longer activate subtitles
			if (DialogueManager.instance)
				DialogueManager.instance.SubtitlesEnabled = false;
			
			PlayerPrefs.SetInt (subtitlesEnabledKey, 0);
			subtitlesCheckbox.enabled = false;
		}
		else
		{
			// Activate subtitles
			if (DialogueManager.instance)
				DialogueManager.instance.SubtitlesEnabled = true;

			PlayerPrefs.SetInt(subtitlesEnabledKey, 1);
			subtitlesCheckbox.enabled = true;
		}
	}
	
	public void WebsiteButtonPressed()
	{
		Application.OpenURL(websiteURL);
	}
	
	// On back button press
	public void BackButtonPressed()
	{
		// Call event
		if (onBackButtonPressed!=null)
			onBackButtonPressed();
	}

	// Events
	public event Action onBackButtonPressed;

	#endregion
}

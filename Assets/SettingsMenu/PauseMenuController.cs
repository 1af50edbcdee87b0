using UnityEngine;

/// <summary>
/// The pause menu at "UI Root/PauseMenu": while it is open the game stands still and popups close. Its settings
/// page goes back to it; quitting saves the game and goes to the main menu.
/// </summary>
public class PauseMenuController : MonoBehaviour
{
	public GameObject pausePanel;
	public SettingsMenuController settings;

	/// <summary>
	/// Set only by Open and Close. OnDestroy uses it to decide whether to restore time.
	/// </summary>
	public bool opened { get; private set; }

	void Start()
	{
		if (settings != null)
		{
			// The settings page's Back button goes back to the pause panel.
			settings.onBackButtonPressed += ShowPause;
		}
	}

	/// <summary>
	/// Time.timeScale 0 halts anything that runs on scaled time until Close.
	/// </summary>
	public void Open()
	{
		opened = true;
		Time.timeScale = 0f;
		ShowPause();
	}

	public void Close()
	{
		opened = false;
		// Always sets 1, not whatever scale was in use before Open.
		Time.timeScale = 1f;
		pausePanel.SetActive(false);
		// Close, ShowSettings and ShowPause use settings without a null check, so it must be
		// assigned.
		settings.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		// leaving the level while paused (the settings' credits) lets time run again
		if (opened)
		{
			Time.timeScale = 1f;
		}
	}

	public void ShowSettings()
	{
		pausePanel.SetActive(false);
		settings.gameObject.SetActive(true);
	}

	void ShowPause()
	{
		pausePanel.SetActive(true);
		settings.gameObject.SetActive(false);
	}

	public void QuitToMainMenu()
	{
		// Close runs first, so the next scene starts with timeScale 1.
		Close();
		if (SaveGameInfoHandler.instance != null)
		{
			// The save info is serialised before SerialisationManager.Save writes, using the same
			// order as CreditsButtonPressed.
			SaveGameInfoHandler.instance.SerialiseAndDestroy();
		}
		if (SerialisationManager.instance != null)
		{
			SerialisationManager.instance.Save();
			Destroy(SerialisationManager.instance.gameObject);
		}
		LevelLoadManager.LoadLevel("MainMenu");
	}
}

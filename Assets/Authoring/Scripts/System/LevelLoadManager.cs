using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads levels. The state of the scene being left goes into the save game cache, the level is recorded
/// in the current save game, then the new scene is loaded. Requests made while a load is pending are ignored.
/// </summary>
public static class LevelLoadManager
{
	/// <summary>
	/// Alive while a load is pending: it belongs to the scene being left and goes with it.
	/// </summary>
	static GameObject pendingLoad;

	public static void LoadLevel(string level, bool hideIris = false)
	{
		LoadLevel(level, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), hideIris);
	}

	/// <summary>
	/// Loads the level. The iris that closes on irisScreenPos (unless hideIris) is drawing only: with no renderer here, the load starts at once.
	/// </summary>
	public static void LoadLevel(string level, Vector2 irisScreenPos, bool hideIris)
	{
		// While pendingLoad is alive a load is already under way, so later requests are dropped
		// and the level recorded is the one actually loaded.
		if (pendingLoad != null)
		{
			return;
		}

		if (SerialisationManager.instance != null)
		{
			// Saving happens before the scene changes, so the state of the scene being left
			// reaches the cache.
			SerialisationManager.instance.Save();
		}

		if (SaveGameInfoHandler.instance != null && SaveGameInfoHandler.instance.hasCurrentSaveGame)
		{
			SaveGameInfoHandler.instance.currentLoadedLevel = level;
		}

		// This object is not kept across loads, so it dies with the old scene and that reopens the
		// guard.
		pendingLoad = new GameObject("PendingLevelLoad");
		SceneManager.LoadScene(level);
	}
}

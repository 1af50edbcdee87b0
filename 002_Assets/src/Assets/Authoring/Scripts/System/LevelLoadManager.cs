using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads levels. The state of the scene being left goes into the save game cache, the level is recorded
/// in the current save game, then the new scene is loaded. Requests made while a load is pending are ignored.
/// </summary>
public static class LevelLoadManager
{
	/// <summary>
	/// Runs the pending load; alive while one is pending.
	/// </summary>
	class LevelLoader : MonoBehaviour
	{
	}

	static LevelLoader loader;

	public static void LoadLevel(string level, bool hideIris = false)
	{
		LoadLevel(level, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), hideIris);
	}

	/// <summary>
	/// Loads the level. The iris that closes on irisScreenPos (unless hideIris) is drawing only: with no renderer here, the load starts at once.
	/// </summary>
	public static void LoadLevel(string level, Vector2 irisScreenPos, bool hideIris)
	{
		if (loader != null)
		{
			return;
		}

		if (SerialisationManager.instance != null)
		{
			SerialisationManager.instance.Save();
		}

		if (SaveGameInfoHandler.instance != null && SaveGameInfoHandler.instance.hasCurrentSaveGame)
		{
			SaveGameInfoHandler.instance.currentLoadedLevel = level;
		}

		var go = new GameObject("LevelLoader");
		Object.DontDestroyOnLoad(go);
		loader = go.AddComponent<LevelLoader>();
		loader.StartCoroutine(Load(level));
	}

	static IEnumerator Load(string level)
	{
		yield return SceneManager.LoadSceneAsync(level);
		Object.Destroy(loader.gameObject);
	}
}

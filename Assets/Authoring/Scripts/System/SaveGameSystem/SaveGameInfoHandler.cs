using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

/// <summary>
/// Save game info handler.
/// Handles serialisation of the save games and acts as the API for any external classes to get info regarding save games.
/// </summary>
public class SaveGameInfoHandler : MonoBehaviour {

	const string saveGameCountKey = "saveGameCount";
	const string newSaveGameName = "UnusedSaveGame";
	const string saveGameInfosKey = "SaveGameInfos";

	public const int creditsSaveGameIndex = 3;

	/// <summary>
	/// The number of available save games.
	/// </summary>
	const int saveGamesCount = 4; //so we will always have 4 save game slots

	/// <summary>
	/// The current save game info. Empty if there is no current save, NOT NECESARILY THE SAME AS "saveGameInfos[savegameindex-1]"
	/// </summary>
	public const string currentSaveGameInfoNameKey = "";

	/// <summary>
	/// The info seperator.
	/// </summary>
	const char infoSeperator = '|';//We can't use any character which is appearing in a string (e.g. we are saving the name as string - no bueno, user could use punctuation)

	//this is used to test if the player has even loaded a save game at all... if they clicked credits we should know that and discard it for instance.. no progress was made this session... 
	bool hasBeenUsed = false;

	/// <summary>
	/// One slot's record. It is stored as name#progress#lastLevel#lastUsed, and records are joined
	/// by '|'.
	/// </summary>
	public class SaveGameInfo {
		public string name;
		public float progress;
		public string lastLevel;
		public DateTime lastUsed;
		public SaveGameInfo(string name, float progress, string lastLevel, DateTime lastUsed) {
			this.name = name;
			this.progress = progress;
			this.lastLevel = lastLevel;
			this.lastUsed = lastUsed;
		}
	}

	/// <summary>
	/// New and reset slots start in this scene.
	/// </summary>
	public string startSceneName = "BertramWifeRoom";

	public List<SaveGameInfo> saveGameInfos { get; private set; }

	protected char tokenSeperator = '#';

	/// <summary>
	/// This is null while no save is loaded. The currentLoadedLevel and currentProgress setters
	/// dereference it, so check hasCurrentSaveGame first.
	/// </summary>
	private SaveGameInfo currentLoadedGame { get; set; }

	public bool hasCurrentSaveGame {
		get {
			return currentLoadedGame != null;
		}
	}

	public string currentLoadedLevel {
		set {
			currentLoadedGame.lastLevel = value;
		}
	}

	public float currentProgress {
		set {
			currentLoadedGame.progress = value;
		}
	}

	void Awake() {

		instance = this;

		// The list must exist before Deserialise, which appends to it.
		saveGameInfos = new List<SaveGameInfo>();
		Deserialise();

		//single global instance
		DontDestroyOnLoad(this.gameObject);

		//-------------------------------------------------------
		//On load - look for a reset message and apply the reset to the save game as needed
		ResetSaveGameMessage resetMessage = ResetSaveGameMessage.GetMessage();
		// A reset message resets the named slot and clears the remembered current save name before
		// anything else reads it.
		if (resetMessage != null) {
			ResetSaveGame(resetMessage.saveGameKey);
			Destroy(resetMessage.gameObject);

			PlayerPrefs.SetString(currentSaveGameInfoNameKey, string.Empty);
		}
	}

	public static SaveGameInfoHandler instance {
		get;
		private set;
	}

	/// <summary>
	/// Resets the save game at the specificed index.
	/// </summary>
	/// <param name="index">Index.</param>
	public void ResetSaveGame (int index) {
		// Only the name is kept. Progress -1 and startSceneName make a fresh slot, and the
		// PlayerPrefs entry under the slot name is cleared.
		SaveGameInfo previousSave = saveGameInfos[index];
		previousSave = new SaveGameInfo(previousSave.name, -1f, startSceneName, DateTime.Now);
		PlayerPrefs.SetString(previousSave.name, string.Empty);
		saveGameInfos[index] = previousSave;
	}

	/// <summary>
	/// Resets the save game at the specificed name.
	/// </summary>
	/// <param name="name">Name.</param>
	public void ResetSaveGame (string name) {
		// The name must already be in saveGameInfos, or FindIndex gives -1 and the assignment
		// throws.
		SaveGameInfo previousSave = new SaveGameInfo(name, -1f, startSceneName, DateTime.Now);
		PlayerPrefs.SetString(previousSave.name, string.Empty);
		int index = saveGameInfos.FindIndex((SaveGameInfo s) => { return s.name == name; });
		saveGameInfos[index] = previousSave;
	}

	public void ResetAndLoadNewGame(int index) {
		//resets info
		string saveGameName = newSaveGameName + index;
		ResetSaveGame(saveGameName);
		//loads game
		LoadGame(saveGameName);
	}

	public static bool HasDefaultSaveGame() {
		return !string.IsNullOrEmpty(PlayerPrefs.GetString(currentSaveGameInfoNameKey));
	}

	/// <summary>
	/// Sets up the new save game infos.
	/// </summary>
	public void SetupNewSaveGames () {
		// This appends rather than replaces, so calling it on a filled list adds a second set of
		// the same names.
		for (int index = 0; index < saveGamesCount; index++) {
			string name = newSaveGameName + index;
			SaveGameInfo info = new SaveGameInfo(name, -1f, startSceneName, DateTime.Now);
			saveGameInfos.Add(info);
		}
	}
	
	public void SerialiseAndDestroy() {
		Serialise();
		Destroy(this.gameObject);
	}

	public void Save() {
		Serialise();
	}

	/// <summary>
	/// Quitting writes too, subject to the hasBeenUsed guard in Serialise.
	/// </summary>
	void OnApplicationQuit() {
		Serialise();
	}

	void Deserialise() {
		string saveGameInfos = PlayerPrefs.GetString(saveGameInfosKey, string.Empty);
		if (string.IsNullOrEmpty(saveGameInfos)) {
			SetupNewSaveGames();
			return;
		}

		// Each record needs four '#' tokens, or the indexing throws. Progress and date parse with
		// the invariant culture to match Serialise.
		string[] infos = saveGameInfos.Split(infoSeperator);
		foreach(string info in infos) {
			string[] tokens = info.Split(tokenSeperator);
			string name = tokens[0];
			float progress = float.Parse(tokens[1], CultureInfo.InvariantCulture);
			string lastLevel = tokens[2];
			DateTime lastUsed = DateTime.Parse(tokens[3], CultureInfo.InvariantCulture);
			this.saveGameInfos.Add(new SaveGameInfo(name, progress, lastLevel, lastUsed));
		}

		// Find gives null when the stored name matches no slot, which leaves no current save.
		if (PlayerPrefs.HasKey(currentSaveGameInfoNameKey)) {
			string currentSaveGameName = PlayerPrefs.GetString(currentSaveGameInfoNameKey);
			currentLoadedGame = this.saveGameInfos.Find((SaveGameInfo info) => { return info.name == currentSaveGameName; });
		}
	}

	void Serialise() {
		//If we have not loaded a save this session, we havnt changed anything, and we should not write.
		if (!hasBeenUsed) return;

		StringBuilder sb = new StringBuilder();
		foreach(SaveGameInfo info in saveGameInfos) {
			sb.Append(info.name);
			sb.Append(tokenSeperator);
			sb.Append(info.progress.ToString(CultureInfo.InvariantCulture));
			sb.Append(tokenSeperator);
			sb.Append(info.lastLevel);
			sb.Append(tokenSeperator);
			sb.Append(info.lastUsed.ToString(CultureInfo.InvariantCulture));
			sb.Append(infoSeperator);
		}
		// This drops the trailing '|' so Split gives one entry per slot. An empty list writes an
		// empty string, which Deserialise treats as no saves and rebuilds four slots.
		if (sb.Length > 0) {
			sb.Remove(sb.Length - 1, 1);
		}
		PlayerPrefs.SetString(saveGameInfosKey, sb.ToString());

		if (currentLoadedGame != null) {
			PlayerPrefs.SetString(currentSaveGameInfoNameKey, currentLoadedGame.name);
		}
	}

	/// <summary>
	/// Loads the game.
	/// </summary>
	public void LoadCurrentGame() {
		// Call only when hasCurrentSaveGame is true.
		LoadGame(currentLoadedGame.name);
	}

	/// <summary>
	/// Load a game by its name.
	/// </summary>
	/// <param name="name">Name.</param>
	public void LoadGame(string name)
	{
		//Make it so the game will not write to prefs when being closed because we're still on the start screen with nothing loaded!
		hasBeenUsed = true;

		// An unknown name leaves currentLoadedGame unchanged, and that game's last level is
		// loaded.
		SaveGameInfo info = saveGameInfos.Find(i => i.name == name);
		if (info != null)
		{
			currentLoadedGame = info;
			if (SerialisationManager.instance != null)
			{
				SerialisationManager.instance.Save();
				// DestroyImmediate makes SerialisationManager.instance compare equal to null at
				// once. LevelLoadManager.LoadLevel below then skips its own Save, so the old
				// game's state is not saved again after the switch.
				DestroyImmediate(SerialisationManager.instance.gameObject);
			}
			PlayerPrefs.SetString(SerialisationManager.lastActiveSaveGameKey, currentLoadedGame.name);
		}

		LevelLoadManager.LoadLevel(currentLoadedGame.lastLevel, false);
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;

/// <summary>
/// Serialisation manager handles caching the save game strings in memory
/// and writing out to PlayerPrefs at certain points in the cycle.
/// Backup save support should not be implemented in this iteration,
/// it will be managed elsewhere.
/// </summary>
public class SerialisationManager : MonoBehaviour {

	public const string lastActiveSaveGameKey = "currentSaveGame";
	private const string defaultSaveGameName = "saveGameDefault";

	/// <summary>
	/// The separator character used to enumerate chunks of strings 
	/// Serialised in strings.
	/// </summary>
	private const char separator = '|';

	//this is used to test if the player has even loaded a save game at all... if they clicked credits we should know that and discard it for instance.. no progress was made this session... 
	private bool hasBeenUsed = false;
	
	public string currentSaveGameKey {
		get;
		private set;
	}
	
	//We need a place to store the serialised data
	//We could hit PlayerPrefs everytime we want to serialise
	//but i think that it is a better idea to cache in memory,
	//and write when the game is closed and the.
	//This will allow flexibility in the future.
	Dictionary<string, string> serialisedData = new Dictionary<string, string>();

	public static SerialisationManager instance {
		get;
		private set;
	}
	/// <summary>
	/// Handles the setup of instance and dontdestroy timing.
	/// </summary>
	public void Awake () {
		// The first manager wins and survives scene loads. Later copies destroy their whole
		// GameObject, so other components on it go with them.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(this);
			Load();
		} else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Load data on application start into memory.
	/// </summary>
	void Load () {

		currentSaveGameKey = PlayerPrefs.GetString(lastActiveSaveGameKey, defaultSaveGameName);
		Debug.Log("Loading save game " + currentSaveGameKey);
		// The stored format is guid|value|guid|value, e.g. "door01|True|chest|False" gives 4
		// tokens and 2 pairs. A missing or empty entry splits into one empty token and is skipped
		// below.
		string[] tokens = PlayerPrefs.GetString(currentSaveGameKey, string.Empty).Split(separator);
		if (tokens.Length <= 1) {
			return;
		}
		// Tokens are read in key/value pairs, so no guid or value may contain '|'.
		for (int indx = 0; indx < tokens.Length; indx+=2) {
			serialisedData[tokens[indx]] = tokens[indx+1];
		}
		
	}

	/// <summary>
	/// Save on app quit.
	/// </summary>
	void OnApplicationQuit () {
		Save();
	}
	
	/// <summary>
	/// Save this instance for the current save game by writing out to PlayerPrefs.
	/// </summary>
	public void Save () {
		// Nothing is written unless some behaviour asked for save data this session, so a session
		// that never loaded progress leaves PlayerPrefs untouched.
		if (!hasBeenUsed) {
			return;
		}

		// Only behaviours found in the loaded scene are refreshed. Entries cached from other
		// scenes are written back unchanged.
		SerialisationBehaviour[] behaviours = GameObject.FindObjectsOfType<SerialisationBehaviour>();
		foreach (var behaviour in behaviours) {
			string guid = behaviour.serialisationGuid;
			//update value with new serialised value
			serialisedData [guid] = behaviour.GetSerialisedString ();
		}

		//serialise data with our structure guid|value|guid|value
		StringBuilder sb = new StringBuilder();
		foreach (var pair in serialisedData) {
			sb.Append(pair.Key.ToString(CultureInfo.InvariantCulture));
			sb.Append(separator);
			sb.Append(pair.Value);
			sb.Append(separator);
		}
		// Drops the trailing separator: "a|1|b|2|" becomes "a|1|b|2".
		if (sb.Length > 0) {
			sb.Remove(sb.Length-1, 1);
		}
		// Records which save slot was written, so Load reopens it on the next launch.
		PlayerPrefs.SetString(lastActiveSaveGameKey, currentSaveGameKey);
		PlayerPrefs.SetString(
			currentSaveGameKey,
			sb.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gets the serialised string that was set at the correct identifier.
	/// </summary>
	/// <returns>The save string.</returns>
	/// <param name="identifier">Identifier.</param>
	public bool GetSaveString (string identifier, out string value) {
		// Set before the lookup, so a miss also allows Save to write.
		hasBeenUsed = true;
		value = string.Empty;
		if (!serialisedData.ContainsKey(identifier)) {
			return false;
		}

		value = serialisedData[identifier];
		return true;
	}
}

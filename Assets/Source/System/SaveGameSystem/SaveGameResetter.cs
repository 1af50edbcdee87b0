using UnityEngine;

/// <summary>
/// Set a reset save game message on a button so when the level is loaded it will reset the save game on a specific wipe.
/// </summary>
public class SaveGameResetter : MonoBehaviour {

	/// <summary>
	/// Creates the message.
	/// </summary>
	public void CreateMessage() {

		// Without a current save there is nothing to wipe, and no message is created.
		if (SaveGameInfoHandler.instance.hasCurrentSaveGame)
		{
			ResetSaveGameMessage.CreateMessage();
		}
		
	}
}

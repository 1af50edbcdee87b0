using UnityEngine;

/// <summary>
/// Tells the next menu scene to reset a save game: SaveGameInfoHandler reads it on load, empties the slot and destroys it.
/// </summary>
public class ResetSaveGameMessage : MonoBehaviour
{
    public string saveGameKey { get; private set; }

    static ResetSaveGameMessage message;

    public static ResetSaveGameMessage GetMessage() {
        return message;
    }

    /// <summary>
    /// Replaces any earlier message. The key is the current save game's, or the last active one
    /// from PlayerPrefs when no SerialisationManager exists.
    /// </summary>
    public static void CreateMessage() {
        if (message != null) {
            Destroy(message.gameObject);
        }

        var go = new GameObject("ResetSaveGameMessage");
        message = go.AddComponent<ResetSaveGameMessage>();

        if (SerialisationManager.instance != null) {
            message.saveGameKey = SerialisationManager.instance.currentSaveGameKey;
        } else {
            message.saveGameKey = PlayerPrefs.GetString(SerialisationManager.lastActiveSaveGameKey);
        }

        DontDestroyOnLoad(go);
    }
}

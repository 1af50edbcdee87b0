/*
 * Carries scene-transition details across a level load. CreateMessage destroys any earlier message
 * and builds a new object kept alive by DontDestroyOnLoad. GetMessage returns the latest message,
 * or null before the first one exists.
 */
using UnityEngine;

public class CameFromSceneMessage : MonoBehaviour
{
    public string sceneName { get; private set; }
    public string doorName { get; private set; }
    public string previousDoorName { get; private set; }
    public bool specificDoor { get; private set; }
    public string activeCharacterName { get; private set; }
    
    static CameFromSceneMessage message;

    public static CameFromSceneMessage GetMessage() {
        return message;
    }

    public static void CreateMessage(string activeCharacterName, bool useSpecificDoor = false, string doorNameToEnter = "", string previousDoor = "") {
        if (message != null) {
            Destroy(message.gameObject);
        }

        var go = new GameObject("CameFromSceneMessage");
        message = go.AddComponent<CameFromSceneMessage>();

        message.specificDoor = false;
        message.previousDoorName = previousDoor;

        // doorName is only assigned when a specific door is requested; otherwise it stays null.
        if (useSpecificDoor) {
            message.specificDoor = true;
            message.doorName = doorNameToEnter;
        }
        
        // sceneName records the level loaded when the message is created, and stays null if that
        // name is empty.
        if (!string.IsNullOrEmpty(Application.loadedLevelName)) {
            message.sceneName = Application.loadedLevelName;
        }

        message.activeCharacterName = activeCharacterName;

        DontDestroyOnLoad(go);
    }
}

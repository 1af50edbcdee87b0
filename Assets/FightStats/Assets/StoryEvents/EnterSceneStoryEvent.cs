/*
 * Loads sceneName after posting a CameFromSceneMessage for the interactive character. The message
 * carries otherSceneDoor and a flag saying whether that door name was set.
 */
using UnityEngine;

public class EnterSceneStoryEvent : StoryEvent
{
	public string sceneName;
	public string otherSceneDoor;
	bool usingSpecDoor;
	public bool hideIris;

	public override string description
	{
		get
		{
			return "\"" + sceneName + "\"";
		}
	}

	public override void OnEventEnter ()
	{
		// usingSpecDoor is never cleared, so once set it stays true for later entries.
		if (!string.IsNullOrEmpty(otherSceneDoor))
			usingSpecDoor = true;

		CameFromSceneMessage.CreateMessage(CharacterManager.instance.interactiveCharacterName, usingSpecDoor, otherSceneDoor, string.Empty);
		manager.EndCurrentEvent(this);

		LevelLoadManager.LoadLevel(sceneName, hideIris);
	}

	public override void OnFastForward ()
	{
		OnEventEnter();
	}
}

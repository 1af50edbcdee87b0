using UnityEngine;

public class EnterEitherScenesStoryEvent : StoryEvent
{
	public int LevelToLoad;
	public string[] sceneName;
	public bool hideIris;

	public override string description
	{
		get
		{
			return "Load " + sceneName[LevelToLoad];
		}
	}

	public override void OnEventEnter ()
	{
		CameFromSceneMessage.CreateMessage(CharacterManager.instance.interactiveCharacterName);
		manager.EndCurrentEvent(this);
		string level = sceneName[LevelToLoad];
		LevelLoadManager.LoadLevel(level, hideIris);
	}

	public override void OnFastForward ()
	{
		OnEventEnter();
	}
}

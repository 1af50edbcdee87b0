/*
 * Loads the scene at index LevelToLoad of sceneName. Before the load begins, it leaves a
 * CameFromSceneMessage naming the current interactive character and ends this event.
 */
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
		LevelLoadManager.LoadLevel(sceneName[LevelToLoad], hideIris);
	}

	public override void OnFastForward ()
	{
		OnEventEnter();
	}
}

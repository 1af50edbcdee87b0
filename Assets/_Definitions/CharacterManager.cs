using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The scene's characters, and the one the player controls (the interactive character, Bertram unless set otherwise).
/// Lives on the object named "CharacterManager". A level entered through a door: the character the message names
/// becomes the interactive one and walks in from the door (Gavin too; with no such door it stays where it stands),
/// then characterAppearInScene is raised.
/// </summary>
public class CharacterManager : MonoBehaviour
{
	public string defaultCharacterName = "Bertram";

	public static CharacterManager instance { get; private set; }

	public Character interactiveCharacter { get; private set; }

	public event Action characterAppearInScene;

	public string interactiveCharacterName
	{
		get
		{
			return interactiveCharacter != null ? interactiveCharacter.name : defaultCharacterName;
		}
	}

	void Awake()
	{
		instance = this;
		interactiveCharacter = GetCharacter(defaultCharacterName);
	}

	IEnumerator Start()
	{
		// the characters take their places (and saved positions) in their own Start first
		yield return null;
		EnterScene();
	}

	void EnterScene()
	{
		CameFromSceneMessage message = CameFromSceneMessage.GetMessage();
		if (message == null)
		{
			return;
		}

		EnterOtherSceneInteraction door = null;
		foreach (EnterOtherSceneInteraction candidate in FindObjectsOfType<EnterOtherSceneInteraction>())
		{
			if (message.specificDoor ? candidate.name == message.doorName : candidate.otherSceneName == message.sceneName)
			{
				door = candidate;
			}
		}

		Character character = GetCharacter(message.activeCharacterName);
		if (character == null)
		{
			return;
		}

		SetInteractiveCharacter(character, false);
		if (door == null)
		{
			OnCharacterAppeared();
			return;
		}
		Vector2 doorPosition = door.transform.GetPosition2D();
		var enter = new EnterSceneCharacterAction(character, doorPosition + door.pointToWalkToOffset, doorPosition + door.OnEnterSceneWalkToOffset);
		enter.onDoneEvent += OnCharacterAppeared;
		character.stateMachine.RunAction(enter);

		Character gavin = GetCharacter(CharacterNames.GetNameStringForCharacter(CharacterNames.NamedCharacter.Gavin));
		if (gavin != null && gavin != character && gavin.visible)
		{
			gavin.stateMachine.RunAction(new EnterSceneCharacterAction(gavin, doorPosition + door.OnEnterSceneGavinStartPoint, doorPosition + door.OnEnterSceneGavinWalkToOffset));
		}
	}

	void OnCharacterAppeared()
	{
		if (characterAppearInScene != null)
		{
			characterAppearInScene();
		}
	}

	/// <summary>
	/// The player controls this character now (and its inventory); the previous one is hidden if asked.
	/// </summary>
	public void SetInteractiveCharacter(Character character, bool hidePrevious)
	{
		if (hidePrevious && interactiveCharacter != null && interactiveCharacter != character)
		{
			interactiveCharacter.SetActive(false);
		}
		interactiveCharacter = character;
		InventoryManager.instance.ChangeCurrentInventory(character.name);
	}

	/// <summary>
	/// The scene's character of that name, or null.
	/// </summary>
	public Character GetCharacter(string characterName)
	{
		foreach (Character character in FindObjectsOfType<Character>())
		{
			if (character.name == characterName)
			{
				return character;
			}
		}
		return null;
	}
}

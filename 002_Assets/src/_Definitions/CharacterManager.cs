using UnityEngine;

/// <summary>
/// The scene's characters, and the one the player controls (the interactive character, Bertram unless set otherwise).
/// Lives on the object named "CharacterManager".
/// </summary>
public class CharacterManager : MonoBehaviour
{
	public string defaultCharacterName = "Bertram";

	public static CharacterManager instance { get; private set; }

	public Character interactiveCharacter { get; private set; }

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

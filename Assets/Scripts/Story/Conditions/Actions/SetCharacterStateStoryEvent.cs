/*
 * Shows or hides a character, using the direct reference when it is set and otherwise looking it
 * up by the stored name. The name is refreshed from the reference whenever one is available, so a
 * later lookup finds the same character.
 */
using UnityEngine;

public class SetCharacterStateStoryEvent : StoryEvent {

	public Character character;

	[HideInInspector]
	public string characterName;

	public bool visible = true;

	public override string description {
		get {
			if (character != null){
				characterName = character.name;
			}
			return characterName + " " + (visible? "show":"hide");
		}
	}

	public override void OnEventEnter()
	{
		if(character == null){
			character = CharacterManager.instance.GetCharacter(characterName);
		}
		if (character!=null){
			characterName = character.name;
			character.SetActive(visible);
		}

		manager.EndCurrentEvent (this);
	}

}

/*
 * Story event that changes a character's skin by name and ends immediately. It uses a
 * CharacterSkinState in the character's children if there is one, otherwise a
 * CharacterSkeletonState. If neither exists, the skin is left as it is but the event still ends.
 */
using System;
using UnityEngine;

public class SetSkinStoryEvent : StoryEvent
{
    public Character character;
    private CharacterSkinState characterSkinState;
    public String skin;

	public override string description
	{
        get
        {
            return character.name + " " + skin;
        }
    }

	public override void OnEventEnter()
	{
        // These branches only log; the skin change itself happens in EndEvent for every character.
        if(character.name == "Bertram"){
            Debug.Log("Bertram skin");
         } else if (character.name == "Gavin"){
            Debug.Log("Gavin skin");
        } else {
            Debug.Log("Other character skin - "+ character.name);
        }

        EndEvent();
        
	}

	/// <summary>
	/// Fast-forward skips the logging but applies the skin the same way.
	/// </summary>
	public override void OnFastForward () {
		EndEvent();
	}

    private void EndEvent () {
        characterSkinState = character.GetComponentInChildren<CharacterSkinState>();
        if(characterSkinState != null){
            characterSkinState.UpdateSkin(skin);
        } else {
            CharacterSkeletonState charSkelState = character.GetComponentInChildren<CharacterSkeletonState>();
            if(charSkelState != null){
                charSkelState.UpdateSkin(skin);
            }
        }
        manager.EndCurrentEvent(this);
    }
}

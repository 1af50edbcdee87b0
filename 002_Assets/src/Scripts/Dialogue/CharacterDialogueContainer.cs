using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named lists of dialogues for the character it is on; the character says one of a list.
/// </summary>
public class CharacterDialogueContainer : MonoBehaviour
{
	[Serializable]
	public class DialogueCategory
	{
		public string name;
		public List<Dialogue> dialogues = new List<Dialogue>();
	}

	public List<DialogueCategory> categories = new List<DialogueCategory>();

	/// <summary>
	/// The character says a random dialogue of the named list.
	/// </summary>
	public void RunRandomDialogue(string category)
	{
		DialogueCategory found = categories.Find(c => c.name == category);
		if (found != null && found.dialogues.Count > 0)
		{
			GetComponent<Character>().RunDialogue(found.dialogues.GetRandom());
		}
	}
}

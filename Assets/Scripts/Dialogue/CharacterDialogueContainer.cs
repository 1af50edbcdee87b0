using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named lists of dialogues for the character it is on; the character says one of a list: the next in turn, or a
/// random one other than the last.
/// </summary>
public class CharacterDialogueContainer : MonoBehaviour
{
	[Serializable]
	public class DialogueCategory
	{
		public string name;
		public List<Dialogue> dialogues = new List<Dialogue>();
		/// <summary>
		/// Turn order and the last dialogue are not serialised, so they start afresh each time the
		/// component loads.
		/// </summary>
		[NonSerialized] public int next;
		[NonSerialized] public Dialogue last;
	}

	public List<DialogueCategory> categories = new List<DialogueCategory>();

	/// <summary>
	/// The character says a random dialogue of the named list, not the one it said last.
	/// </summary>
	public void RunRandomDialogue(string category)
	{
		// If names repeat, the first category with that name is used.
		DialogueCategory found = categories.Find(c => c.name == category);
		if (found == null || found.dialogues.Count == 0)
		{
			return;
		}

		// The last dialogue is left out unless it is the only one in the list.
		List<Dialogue> choices = found.dialogues.FindAll(d => d != found.last || found.dialogues.Count == 1);
		Say(found, choices.GetRandom());
	}

	/// <summary>
	/// The character says the next dialogue of the named list, starting again after the last.
	/// </summary>
	public void RunSequentialDialogue(string category)
	{
		DialogueCategory found = categories.Find(c => c.name == category);
		if (found == null || found.dialogues.Count == 0)
		{
			return;
		}

		// The index wraps. For example, with 3 dialogues, next 4 says index 1.
		Say(found, found.dialogues[found.next % found.dialogues.Count]);
		found.next++;
	}

	void Say(DialogueCategory category, Dialogue dialogue)
	{
		category.last = dialogue;
		GetComponent<Character>().RunDialogue(dialogue);
	}
}

/*
 * Swaps the conversations tied to switchboard puzzle combinations and ends at once; fast-forward
 * repeats it. Replacements are matched to correct combos by their Coordinates string.
 */
using UnityEngine;

public class ReplaceTelegramPuzzleConvoStoryEvent : StoryEvent {

	[System.Serializable]
	public class Replacement{
		public string Coordinates;
		public Conversation conversation; 
	}

	public SwitchboardPuzzle puzzle;
	public Replacement[] replacements;

	public override string description
	{
		
		get
		{
			return "Replacing " + replacements.Length;
		}
		
	}
	
	public override void OnEventEnter()
	{
		foreach(SwitchboardPuzzle.ComboConvo correctCombo in puzzle.CorrectCombo)
		{
			string existing = correctCombo.Coordinates;
			foreach(Replacement replacement in replacements)
			{
				// Exact string match. When several replacements share coordinates, the last one in
				// the array wins; combos with no match keep their conversation.
				if(existing == replacement.Coordinates)
				{

                    correctCombo.convo = replacement.conversation;
				}
			}

		}

		manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward()
	{
		OnEventEnter();
	}
}

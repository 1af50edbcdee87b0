using UnityEngine;

/// <summary>
/// A line of a conversation timeline: at startTime the timeline's character says the dialogue, which takes duration.
/// A line still being said when the conversation is interrupted stops at once.
/// </summary>
public class ConversationTimelineEvent : ScriptableObject
{
	[SerializeField]
	float start;

	public float duration;

	public Dialogue dialogue;

	Character speaker;

	public float startTime
	{
		get { return start; }
		set { start = value; }
	}

	public float endTime
	{
		get { return startTime + duration; }
	}

	public void Play(Character character)
	{
		speaker = character;
		var speak = new SpeakCharacterAction(character, dialogue);
		// speaker is cleared when the line finishes, so an interruption after that leaves the
		// character alone.
		speak.onDoneEvent += () => speaker = null;
		character.stateMachine.RunAction(speak);
	}

	public void OnConversationInterupted(string characterName)
	{
		if (speaker != null)
		{
			// Showing an empty dialogue for the speaker replaces the line being said, which is
			// what stops it.
			DialogueManager.instance.ShowDialogue(CreateInstance<Dialogue>(), speaker);
			speaker = null;
		}
	}
}

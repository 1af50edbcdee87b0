/*
 * Makes a character speak a dialogue and decides what the chain does afterwards. The event enters
 * by running a SpeakCharacterAction whose completion calls EndEvent. An owner that sets onEventEnd
 * takes over the result; otherwise an interrupted dialogue follows postInterruptBehaviour.
 */
using System;

[Serializable]
public class DialogueStoryEvent : StoryEvent
{
	/// <summary>
	/// Continue advances, RewindToPreviousEvent steps back one event, and Rewind restarts the whole
	/// chain.
	/// </summary>
	public enum PostInterruptBehaviourOption
	{
		Continue,
		RewindToPreviousEvent,
		Rewind
	}

	[UnityEngine.HideInInspector]
	public string characterName = "Bertram";
	public Character character;
	public Dialogue dialogue;
	public bool canBeInterupted = true;
	public PostInterruptBehaviourOption postInterruptBehaviour;
	bool didInterruptDialogue;

	public Action onEventEnd;

	public override string description
	{
		get
		{
			if (character != null) {
				characterName = character.name.ToString();
			}
			if (dialogue != null && dialogue.sentences.Count > 0) {
				return characterName+ " \""+  dialogue.sentences[0].localisationKey + "\"";
			}
			return characterName;
		}
	}

	public override void OnFastForward()
	{
		EndEvent();
	}

	/// <summary>
	/// An assigned Character overrides characterName, and the character is then looked up by that
	/// name.
	/// </summary>
	public override void OnEventEnter()
	{
		if (this.character != null) {
			characterName = this.character.name.ToString();
		}
		Character character = CharacterManager.instance.GetCharacter(characterName);
		SpeakCharacterAction action = new SpeakCharacterAction(character, dialogue);
		action.onDoneEvent += EndEvent;
		// Records whether another dialogue was already running when this one started, which
		// EndEvent uses.
		if (DialogueManager.instance.IsRunningDialouge)
		{
			didInterruptDialogue = true;
		}
		else
		{
			didInterruptDialogue = false;
		}
		// Makes the dialogue play without pausing the game; EndEvent clears the flag again.
		if (!canBeInterupted) {
			DialogueManager.instance.DialogueNotPausingGame = true;
		}
		character.stateMachine.RunAction(action);
	}

	void EndEvent()
	{
		//we want to give this the option to turn off, might need to turn of for the next dialogues..
		if (!canBeInterupted) {
			DialogueManager.instance.DialogueNotPausingGame = false;
		}

		// When onEventEnd is set, the owner decides what happens next and this event does not move
		// the chain.
		if (onEventEnd != null) // need to stop this from conflicting on the first conditional stuff.
		{
			onEventEnd();
		}
		else if (didInterruptDialogue)
		{
			switch (postInterruptBehaviour)
			{
				case PostInterruptBehaviourOption.Continue:
					manager.EndCurrentEvent(this);
					break;
				case PostInterruptBehaviourOption.RewindToPreviousEvent:
					manager.GoToPreviousEvent(this);
					break;
				case PostInterruptBehaviourOption.Rewind:
					manager.Rewind(this);
					break;
			}

		}
		else
		{
			manager.EndCurrentEvent(this);
		}
	}
}

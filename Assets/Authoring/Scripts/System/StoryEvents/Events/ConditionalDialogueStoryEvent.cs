using UnityEngine;

/// <summary>
/// Enters one of two dialogues, depending on a token or an owned item, and ends when that dialogue
/// ends.
/// </summary>
public class ConditionalDialogueStoryEvent : StoryEvent {
	
	public enum AdvanceStoryCondition {
		Token,
		Item
	}


	//we must have one true dialogue and one false dialogue- its poor style to have one but not the other?
	public DialogueStoryEvent TrueDialogue;
	public DialogueStoryEvent FalseDialogue;

	public AdvanceStoryCondition advanceCondition;
	public string conditionName;

	bool conditionMet;

	TokenCounter.Token inputDisableToken;

	
	public override string description
	{
		
		get 
		{
			
			return advanceCondition.ToString() + " " + conditionName;		
		}
	}
	public override void OnEventEnter()
	{
		//all we want to do here is check our condition...
		if(advanceCondition == AdvanceStoryCondition.Item)
		{
			// Only the current interactive character's inventory counts.
			if(InventoryManager.instance.IsItemOwnedByCharacter(conditionName, CharacterManager.instance.interactiveCharacterName))
			{
				conditionMet = true;
				doDialogue();

			}
			else
			{
				conditionMet = false;
				doDialogue();
			}
		}
		else
		{
			conditionMet = TokenManager.instance.HasToken(conditionName);
			doDialogue();
		}
		
	}

	public void doDialogue()
	{
		if(conditionMet)
		{
			//wire up the event end to this..
			TrueDialogue.onEventEnd -= OnDialogueEventEnded;
			// Removing before adding leaves exactly one subscription when the event is entered
			// again, so EndEvent runs once per dialogue end.
			TrueDialogue.onEventEnd += OnDialogueEventEnded;

			TrueDialogue.OnEventEnter();
		}
		else
		{
			FalseDialogue.onEventEnd -= OnDialogueEventEnded;
			FalseDialogue.onEventEnd += OnDialogueEventEnded;
			FalseDialogue.OnEventEnter();
		}
	}
	
	public override void OnFastForward ()
	{	
		// Ends at once without entering either dialogue.
		manager.EndCurrentEvent(this);
	}
	
	void OnDialogueEventEnded()
	{
		EndEvent(); 
	}

	void EndEvent()
	{
		//make sure we dereg our events..
    	TrueDialogue.onEventEnd -= OnDialogueEventEnded;
    	FalseDialogue.onEventEnd -= OnDialogueEventEnded;
		manager.EndCurrentEvent(this);
	}

	void Awake () {
		
	}
}

/*
 * Hands the conversation to ConversationTimelineManager and advances the chain only when its
 * completion callback runs.
 */
using UnityEngine;

public class ConversationStoryEvent : StoryEvent
{
	public Conversation conversation;
	
	
	public override string description
	{
		get
		{
			return conversation.name; 
		}
	}


	public override void OnEventEnter()
	{
		// With no conversation assigned, nothing ends this event.
		if (conversation != null)
		{
			ConversationTimelineManager.instance.RunConversation(conversation, OnDialogueEnded);
		}
	}

	public override void OnFastForward()
	{

	}

	void OnDialogueEnded()
	{
		manager.EndCurrentEvent(this);
	}
}

/*
 * Plays one speech on the first successful click and another on later clicks. Each phase chooses
 * between a character dialogue, run as a state-machine action, and a conversation timeline. After
 * the first base DoInteraction sets hasActivated, the base OnTouchEnd sends clicks to
 * DoInteractionAfterActivated. That method either speaks at once or walks to the interaction point
 * and speaks on arrival. Each path ends in the base DoInteraction, the walking one only once the
 * move completes.
 */
using UnityEngine;

public class DetectClickInteraction : Interaction
{
	public enum SpeechType
	{
		Dialogue,
		Conversation
	}

	[Header("First Click")]
	public SpeechType firstClickSpeech;
	public Dialogue firstInteractionDialogue;
	public Conversation firstInteractionConversation;

	[Header("Subsequent Clicks")]
	public SpeechType subsequentClickSpeech;
	public Dialogue subsequentInteractionDialogue;
	public Conversation subsequentInteractionConversation;

	override protected void DoInteraction()
	{
		if (firstClickSpeech == SpeechType.Dialogue) {
			// hc was assigned by PointCharacterTowardsInteraction in the base OnTouchEnd before
			// DoInteraction is reached.
			SpeakCharacterAction action = new SpeakCharacterAction(hc, firstInteractionDialogue);
			hc.stateMachine.RunAction(action);
		}
        
		if (firstClickSpeech == SpeechType.Conversation) {
			ConversationTimelineManager.instance.RunConversation (firstInteractionConversation, null);
		}

		// This is called right after the speech starts, not from a completion callback, so
		// onDoneEvent is raised while the speech is under way.
		base.DoInteraction();
	}

	override protected void DoInteractionAfterActivated()
	{
        if (!walkToBeforeInteracting)
        {
            if (subsequentClickSpeech == SpeechType.Dialogue)
            {
                SpeakCharacterAction action = new SpeakCharacterAction(hc, subsequentInteractionDialogue);
                hc.stateMachine.RunAction(action);
            }

            if (subsequentClickSpeech == SpeechType.Conversation)
            {
                ConversationTimelineManager.instance.RunConversation(subsequentInteractionConversation, null);
            }

            base.DoInteraction();
        }
        else
        {
            // Later taps skip the base walk-to step, so the walk starts here and the speech is
            // deferred to ReachedInteractionAgain on the move's completion.
            MoveToPointCharacterAction action = CreateMoveAction();
            action.onDoneEvent += ReachedInteractionAgain;
            hc.stateMachine.RunAction(action);
        }
	}

    /// <summary>
    /// Finishes the interaction with no speech, for callers outside the tap flow.
    /// </summary>
    public void DoGUIinteraction()
    {
        base.DoInteraction();
    }
    
    void ReachedInteractionAgain()
    {
        if (subsequentClickSpeech == SpeechType.Dialogue)
        {
            SpeakCharacterAction action = new SpeakCharacterAction(hc, subsequentInteractionDialogue);
            hc.stateMachine.RunAction(action);
        }

        if (subsequentClickSpeech == SpeechType.Conversation)
        {
            ConversationTimelineManager.instance.RunConversation(subsequentInteractionConversation, null);
        }

        base.DoInteraction();
    }
}

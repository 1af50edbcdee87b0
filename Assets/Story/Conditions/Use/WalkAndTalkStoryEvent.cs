/*
 * Runs a walk event and a dialogue event together, routing both end callbacks here. The story
 * event ends when the chosen advance condition is met: both finished, walk finished, or talk
 * finished. Input stays disabled as the walk's settings ask, including the gap where the walk is
 * done but the dialogue still runs. A default walk and dialogue are created on Awake when no walk
 * event is assigned.
 */
using UnityEngine;

public class WalkAndTalkStoryEvent : StoryEvent {

    public AdvanceStoryCondition advanceCondition;
    public WalkStoryEvent walkStoryEvent;
    public DialogueStoryEvent dialogueStoryEvent;

    bool walkFinished;
    bool dialogueFinished;

    public enum AdvanceStoryCondition
    {
        BothFinished, WalkFinished, TalkFinished
    }

    public override string description
    {
        get
        {
            return walkStoryEvent.description + " AND " + dialogueStoryEvent.description;
        }
    }

    public override void OnEventEnter()
    {
        // Each handler is removed before it is added, so entering again does not attach it twice.
        walkStoryEvent.onEventEnd -= OnWalkEventEnded;
        walkStoryEvent.onEventEnd += OnWalkEventEnded;
        dialogueStoryEvent.onEventEnd -= OnDialogueEventEnded;
        dialogueStoryEvent.onEventEnd += OnDialogueEventEnded;
        dialogueStoryEvent.OnEventEnter();
        walkStoryEvent.OnEventEnter();
    }

    public override void OnFastForward()
    {
        if (walkStoryEvent.DisableInputWhileWalking)
        {
            TouchManager.instance.inputEnabled = true;
            if (inputDisableToken != null)
            {
                TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisableToken);
            }
        }
        manager.EndCurrentEvent(this);
    }

    TokenCounter.Token inputDisableToken;
    void OnWalkEventEnded()
    {
        walkFinished = true;

        // The walk has just re-enabled input before calling back. If the talk must still finish,
        // input is switched off again, and a token is taken when the walker is the
        // player-controlled character.
        if (walkStoryEvent.DisableInputWhileWalking && !dialogueFinished)
        {
            if (advanceCondition == AdvanceStoryCondition.BothFinished || advanceCondition == AdvanceStoryCondition.TalkFinished)
            {
				TouchManager.instance.inputEnabled = false;
                var character = CharacterManager.instance.GetCharacter(walkStoryEvent.characterName);
                if (character == CharacterManager.instance.interactiveCharacter)
                {
                    inputDisableToken = TouchManager.instance.disabledTokenCounter.AddToken();
                }
            }
        }
        EndEvent();
    }

    void OnDialogueEventEnded()
    {
		dialogueFinished = true;
        EndEvent();
    }

    void EndEvent()
    {
        // E.g. with BothFinished, the first callback finds one flag still false and does nothing;
        // the second ends the event.
        if ((this.advanceCondition == AdvanceStoryCondition.BothFinished && walkFinished && dialogueFinished) ||
            (this.advanceCondition == AdvanceStoryCondition.WalkFinished && walkFinished) ||
            (this.advanceCondition == AdvanceStoryCondition.TalkFinished && dialogueFinished))
        {
            if (walkStoryEvent.DisableInputWhileWalking)
            {
                TouchManager.instance.inputEnabled = true;
                if (inputDisableToken != null)
                {
                    TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisableToken);
                }
            }
            manager.EndCurrentEvent(this);
        }
    }

    void Awake()
    {
        // Only the walk field is checked. The new walk created here disables input while walking.
        if(walkStoryEvent == null)
        {
            walkStoryEvent = WalkStoryEvent.CreateInstance<WalkStoryEvent>();
            walkStoryEvent.DisableInputWhileWalking = true;

            dialogueStoryEvent = DialogueStoryEvent.CreateInstance<DialogueStoryEvent>();
        }
    }
}

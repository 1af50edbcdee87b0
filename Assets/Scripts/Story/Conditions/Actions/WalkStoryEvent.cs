/*
 * Walks a named character to a point or to a target transform through its state machine, and
 * rewinds the story if the walk is interrupted. On completion it calls onEventEnd if something has
 * set it, otherwise it ends the event on the manager, so a wrapping event can take over the
 * finish. Input disabling and the token taken in OnEventEnter are released in
 * OnReachedDestination. An optional target range stops the walk early.
 */
using UnityEngine;

[System.Serializable]
public class WalkStoryEvent : StoryEvent {

    public string characterName = "Bertram";

    public bool UseTarget;
	public float targetRange;
    public Transform Target;
    bool withinRange;
    public Vector2 destination;

	public bool DisableInputWhileWalking;
    public InterruptionType interruptionType;

    Character character;
    MoveToPointCharacterAction moveAction;
    TokenCounter.Token inputDisableToken;

    /// <summary>
    /// When set, the walk no longer ends the story event itself; whoever set it decides when to
    /// end.
    /// </summary>
    public System.Action onEventEnd;

    public enum InterruptionType{
        RewindOneStoryEvent,
        RewindToLastCondition
    }

    public override string description
    {
        get
        {
            return characterName + " to " + (UseTarget ? "( " + Target.name.ToString() + " )" : destination.ToString());
        }
    }

	public override void OnFastForward()
	{
		// Unsubscribed first so the forced interruption below does not also trigger a rewind.
		this.moveAction.onInterrupted -= OnWalkInterrupted;
		character.stateMachine.ForceIneruptCurrentAction();
        
        var teleportAction = new TeleportCharacterAction(character, destination);
        teleportAction.onDoneEvent += OnReachedDestination;
		character.stateMachine.RunAction(teleportAction);

        if (inputDisableToken != null)
        {
            TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisableToken);
        }
	}

	public override void OnEventUpdate ()
	{
		if(UseTarget && targetRange>0f && !withinRange){
			Debug.Log(Vector3.Distance(character.transform.position, Target.transform.position));
			if (Vector3.Distance(character.transform.position, Target.transform.position) <= targetRange){
				Debug.Log(character.name + " is within range ("+ targetRange +") of " + Target.name);
				withinRange = true;
				// The stop point is wherever the character is when it first comes within range,
				// e.g. 1.5 away with a range of 2.
				destination = character.transform.position;
				TeleportCharacterAction teleportAction = new TeleportCharacterAction(character, destination);
				teleportAction.onDoneEvent += OnReachedDestination;
				character.stateMachine.RunAction(teleportAction);
			}
		}
	}

	public override void OnEventEnter()
	{
		if (UseTarget){
			withinRange = false;
			destination = new Vector2(Target.position.x, Target.position.y);
		}

        character = CharacterManager.instance.GetCharacter(characterName);
		if (DisableInputWhileWalking){
			TouchManager.instance.inputEnabled = false;
            // The token is taken only when input is disabled and the walker is the
            // player-controlled character.
            if (character == CharacterManager.instance.interactiveCharacter)
            {
                inputDisableToken = TouchManager.instance.disabledTokenCounter.AddToken();
            }
		}

        moveAction = new MoveToPointCharacterAction(character, destination, true, false);
        moveAction.onDoneEvent += OnReachedDestination;
        moveAction.onInterrupted += OnWalkInterrupted;
        character.stateMachine.RunAction(moveAction);
	}

	private void OnReachedDestination()
	{
        if (UseTarget)
        {
            character.GetComponent<CharacterAnimationController>().ChangeState(CharacterAnimationState.Idle);
        }

		if (DisableInputWhileWalking){
			TouchManager.instance.inputEnabled = true;
		}

        if (inputDisableToken != null)
        {
            TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisableToken);
        }

        if (onEventEnd != null)
        {
            onEventEnd();
        }
        else
        {
            manager.EndCurrentEvent(this);
        }
	}

	private void OnWalkInterrupted()
	{
        // RewindOneStoryEvent steps back one event; RewindToLastCondition goes back to the last
        // condition event.
        if(interruptionType == InterruptionType.RewindOneStoryEvent)
        {
            manager.GoToPreviousEvent(this);
        }
        if (interruptionType == InterruptionType.RewindToLastCondition){
            manager.RewindToLastCondition(this);
        }
	}
}

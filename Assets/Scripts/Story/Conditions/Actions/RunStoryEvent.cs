/*
 * Makes a named character run to a fixed point or to a target transform at a temporary speed. The
 * event ends when the move action reports done. OnEventEnter overrides the mover's speed and
 * blocks input; OnReachedDestination restores the saved speed, re-enables input and releases the
 * input token, so the two must pair up. With a target range set, OnEventUpdate stops the run
 * early. Fast-forward skips the run by teleporting to the destination.
 */
using UnityEngine;

[System.Serializable]
public class RunStoryEvent : StoryEvent {

    public string characterName = "Bertram";
    public float speed = 6.0f;

    public bool UseTarget;
	public float targetRange;
    public Transform Target;
    /// <summary>
    /// Set once the range check has fired, so the early stop happens a single time.
    /// </summary>
    bool withinRange;
    public Vector2 destination;

	float originalSpeed;

	public bool DisableInputWhileWalking;

    Character character;
    MoveToPointCharacterAction walkAction;
    TokenCounter.Token inputDisableToken;

    public override string description
    {
        get
        {
            return characterName + " to " + (UseTarget ? "( " + Target.name + " )" : destination.ToString());
        }
    }

	public override void OnFastForward()
	{
		character.stateMachine.ForceIneruptCurrentAction();
		var moveAction = new TeleportCharacterAction(character, destination);
        moveAction.onDoneEvent += OnReachedDestination;
		character.stateMachine.RunAction(moveAction);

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
				// The stop point becomes the current position. E.g. with range 2 and distance 1.5,
				// the character is teleported onto its own spot and the run ends there.
				destination = character.transform.position;
				TeleportCharacterAction moveAction = new TeleportCharacterAction(character, destination);
				moveAction.onDoneEvent += OnReachedDestination;
				character.stateMachine.RunAction(moveAction);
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
        character.GetComponent<CharacterMover>().StopMovement();
        character.GetComponent<MoveStateAnimator>().isWalking = false;

        // Saved before the override so OnReachedDestination can restore the walking speed.
        originalSpeed = character.GetComponent<CharacterMover>().speed;
		character.GetComponent<CharacterMover>().speed = speed;

        if (character == CharacterManager.instance.interactiveCharacter)
        {
            // Input is held off through the token counter only when the runner is the
            // player-controlled character.
            inputDisableToken = TouchManager.instance.disabledTokenCounter.AddToken();
        }

		if (DisableInputWhileWalking){
			TouchManager.instance.inputEnabled = false;
		}

        MoveToPointCharacterAction moveAction = new MoveToPointCharacterAction(character, destination, true, true);
        moveAction.onDoneEvent += OnReachedDestination;
        character.stateMachine.RunAction(moveAction);
	}

	private void OnReachedDestination()
	{
        if (UseTarget){
            character.GetComponent<CharacterAnimationController>().ChangeState(CharacterAnimationState.Idle);
		}
        character.GetComponent<CharacterMover>().speed = originalSpeed;
        character.GetComponent<MoveStateAnimator>().isWalking = true;

		if (DisableInputWhileWalking){
			TouchManager.instance.inputEnabled = true;
		}

        if (inputDisableToken != null)
        {
            TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisableToken);
        }
		manager.EndCurrentEvent (this);
	}
}

/*
 * Waits for any item in itemName to be used on any of several Interactions. On a match it detaches
 * from all of them and takes the touched object's Interaction and its walk point. It then either
 * walks the character there before ending or ends at once. A walk may switch touch input off and,
 * for the interactive character, holds a disable token until arrival.
 */
using UnityEngine;

public class UseMultipleItemStoryEvent : StoryEvent
{	
	public Character character;
	public bool walkBefore;
	public bool disableWalk;
	[HideInInspector]
	public Vector2 walkDestination;
	public Interaction[] interactions;
	[HideInInspector]
	public Interaction currentInteraction;
	public string[] itemName;
	MoveToPointCharacterAction walkAction;
	TokenCounter.Token inputDisableToken;
	
	bool isWalking;

	public override string description
	{
		get
		{
			return character.name+" use "+ itemName.Length +" on "+ interactions.Length;
		}
	}

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override void OnEventUpdate ()
	{
	}
	
	public void doWalk(Vector2 destination){
		isWalking = true;
		if (disableWalk)
		TouchManager.instance.inputEnabled = false;

		if (character == CharacterManager.instance.interactiveCharacter)
		inputDisableToken = TouchManager.instance.disabledTokenCounter.AddToken();
		
		// The action moves to walkDestination, which OnItemUsed sets before calling doWalk.
		MoveToPointCharacterAction action = new MoveToPointCharacterAction(character, walkDestination, true, false);
		
		action.onDoneEvent += OnReachedDestination;
		
		character.stateMachine.RunAction(action);

	}
	
  public override void OnEventEnter ()
  {
	  isWalking = false;
	  foreach (Interaction i in interactions)
	  {
		  // Removing the handler first keeps each Interaction to a single subscription across
		  // repeated entries.
		  i.onItemUsed -= OnItemUsed;
		  i.onItemUsed += OnItemUsed;
	  }
  }

	bool OnItemUsed(string item)
	{
		if (System.Array.IndexOf(itemName, item) < 0)
			return false;

		foreach (Interaction i in interactions)
			i.onItemUsed -= OnItemUsed;
		// The Interaction comes from the last object picked through TouchManager rather than from
		// the interactions array.
		currentInteraction = TouchManager.instance.lastPickedObject.GetComponent<Interaction>();
		// Example: an interaction at (2, 1) with an offset of (0.5, 0) gives a walk point of (2.5,
		// 1).
		walkDestination = currentInteraction.transform.GetPosition2D() + currentInteraction.pointToWalkToOffset;
		if (walkBefore)
			doWalk(walkDestination);
		else
			Unlocked();
		return true;
	}

    public override void OnFastForward()
    {
		foreach (Interaction i in interactions)
			i.onItemUsed -= OnItemUsed;
		manager.EndCurrentEvent(this);
    }
	
	void OnReachedDestination()
	{
		if (disableWalk)
		TouchManager.instance.inputEnabled = true;
		
		// A token is taken only when the interactive character walks, so this may be null.
		if (inputDisableToken != null)
		TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisableToken);
		
		isWalking = false;
		walkDestination = new Vector2(0,0);
		currentInteraction = null;
		 manager.EndCurrentEvent(this);
	}

	public override void OnStart (StoryEventManager manager)
	{
		base.OnStart (manager);
	}
	
	public override void OnRewind ()
	{
		foreach (Interaction i in interactions)
			i.onItemUsed -= OnItemUsed;
		isWalking = false;
		walkDestination = new Vector2(0,0);
		currentInteraction = null;
	}

	public void Unlocked(){

		manager.EndCurrentEvent(this);
	}
}

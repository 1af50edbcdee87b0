/*
 * Waits for one of the listed items to be used on an Interaction. A match either walks the
 * interactive character there first or starts a short timer, and the event ends after the walk or
 * once the timer passes duration.
 */
using UnityEngine;

public class UseItemStoryEvent : StoryEvent
{
	public Interaction interaction;
	public string[] itemName;
	public bool walkFirst;
	bool timer;
	float count;
	float duration = 0.1f;
	
	public override string description
	{
		get
		{
			return "use "+ itemName.Length +" on "+ interaction.name;
		}
	}

	public override bool hasExitCondition
    {
		get
		{
			return true;
		}
    }

	public override void OnEventEnter ()
	{
		 		if (interaction != null)
		interaction.onItemUsed += OnItemUsedOnInteraction;
	}

    public override void OnEventUpdate()
    {
		if (timer == true)
		{
			count += Time.deltaTime;
			
			// With duration 0.1, the event ends on the first update after more than a tenth of a
			// second has built up.
			if (count > duration)
			{
				count = 0.0f;
				timer = false;
				EndEvent();
			}
		}
    }

    public override void OnFastForward()
    {
		EndEvent();
    }

	public void Unlocked(){
		EndEvent();
	}
	
	/// <summary>
	/// Detaches the item handler before ending, so later item uses no longer reach this event.
	/// </summary>
	void EndEvent()
	{
			if (interaction != null)
		interaction.onItemUsed -= OnItemUsedOnInteraction;
		manager.EndCurrentEvent(this);
	}

	/// <summary>
	/// Returns true only for a name found in itemName.
	/// </summary>
	bool OnItemUsedOnInteraction(string itemStr)
	{
		foreach (string i in itemName)
		{
		if (i == itemStr)
		{
			if (walkFirst == true)
		{
			MoveToPointCharacterAction action = interaction.CreateMoveAction(OnWalkActionComplete);
			CharacterManager.instance.interactiveCharacter.stateMachine.RunAction(action);
		} else {
			timer = true;
		}
			
			return true;
		}
		}
       
        return false;
	}

	void OnWalkActionComplete()
	{
		interaction.PointCharacterTowardsInteraction();
		EndEvent();
	}
}

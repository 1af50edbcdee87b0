/*
 * Adds updateAmount to a named counter, or sets the counter to it, through CounterManager, and
 * logs the result with the manager's current index. The event always ends, even when no
 * CounterManager exists.
 */
using UnityEngine;

public class UpdateCounterStoryEvent : StoryEvent
{
	public enum UpdateType
	{
		Add,
		Set
	}
	public UpdateType updateType;
	public string counterName;
	public int updateAmount = 1;
	
	public override string description
	{
		get
		{
			// Example: Add with updateAmount 1 on a counter named keys reads "Add 1 to 'keys'".
			return (updateType == UpdateType.Add) ?
				"Add " + updateAmount + " to '" + counterName + "'" :
				"Set '" + counterName + "' to " + updateAmount;
		}
	}

	public override void OnEventEnter()
	{
		if (CounterManager.instance != null)
		{
			if (updateType == UpdateType.Set)
			{
				CounterManager.instance.SetCounter(counterName, updateAmount);
				Debug.Log (counterName + " "+CounterManager.instance.GetCounterAmount(counterName)+" (set ("+manager.currentIndex+"))");
			}
		
			if (updateType == UpdateType.Add)
			{
				CounterManager.instance.UpdateCounter(counterName, updateAmount);
				Debug.Log (counterName + " "+CounterManager.instance.GetCounterAmount(counterName)+" (add ("+manager.currentIndex+"))");
			}
		} else
		{
			Debug.LogError("UpdateCounterStoryEvent called but there is no CounterManager setup. No counter was updated. Story continues.");
		}

		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward()
    {
		// Fast-forward applies the change too, so skipped counter updates still count.
		OnEventEnter();
    }
}

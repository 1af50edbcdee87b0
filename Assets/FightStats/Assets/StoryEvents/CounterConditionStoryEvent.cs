/*
 * Holds the story until a named counter compares with amount in the chosen way. It checks once on
 * entry and again on every update, and ends the event the first time the comparison holds.
 */
using UnityEngine;

public class CounterConditionStoryEvent : StoryEvent
{
	public string counterName;
	public int amount;
	public enum Condition
	{
		LessThan,
		LessThanOrEqual,
		EqualTo,
		MoreThanOrEqual,
		MoreThan
	}
	public Condition condition;
	
	public override string description
	{
		get
		{
			return "if '" + counterName + "' is " + condition.ToString() + " " + amount;
		}
	}

	public override bool hasExitCondition
	{
		get
		{
			return true;
		}
	}

	public override void OnEventEnter()
	{
		CheckCondition();
	}

    public override void OnEventUpdate()
    {
		CheckCondition();
    }
	
	void CheckCondition()
	{
		// Without a CounterManager the check returns without ending, so the event keeps waiting
		// until one exists.
		if (CounterManager.instance == null)
		{
			return;
		}

		// Example: with condition MoreThanOrEqual and amount 3, a counter of 3 gives met = true,
		// while a counter of 2 keeps the event waiting.
		bool met = false;
		if (condition == Condition.LessThan)
		{
			met = CounterManager.instance.GetCounterAmount(counterName) < amount;
		}
		if (condition == Condition.LessThanOrEqual)
		{
			met = CounterManager.instance.GetCounterAmount(counterName) <= amount;
		}
		if (condition == Condition.EqualTo)
		{
			met = CounterManager.instance.GetCounterAmount(counterName) == amount;
		}
		if (condition == Condition.MoreThanOrEqual)
		{
			met = CounterManager.instance.GetCounterAmount(counterName) >= amount;
		}
		if (condition == Condition.MoreThan)
		{
			met = CounterManager.instance.GetCounterAmount(counterName) > amount;
		}

		if (met)
		{
			manager.EndCurrentEvent(this);
		}
	}

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }
}

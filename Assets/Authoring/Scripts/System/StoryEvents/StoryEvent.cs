using UnityEngine;

/// <summary>
/// One step of a story chain. The StoryEventManager enters the events of its chain one at a time and updates
/// the current one every frame; an event ends itself through manager.EndCurrentEvent(this).
/// Its own state is saved with the chain: GetSerialisedString returns its parts joined by '%' (no '#' or '|').
/// </summary>
public abstract class StoryEvent : ScriptableObject
{
	/// <summary>
	/// Set in OnStart. Anything that uses it, such as OnFastForward, needs OnStart to have run
	/// first.
	/// </summary>
	protected StoryEventManager manager;

	public virtual string description
	{
		get
		{
			return GetType().Name;
		}
	}

	/// <summary>
	/// True for events that wait on a condition (gates); RewindToLastCondition goes back to the last of them.
	/// </summary>
	public virtual bool hasExitCondition
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// The manager calls this for every event before entering any. Overrides must call base to keep
	/// manager set.
	/// </summary>
	public virtual void OnStart(StoryEventManager manager)
	{
		this.manager = manager;
	}

	public abstract void OnEventEnter();

	public virtual void OnEventUpdate()
	{
	}

	public virtual void OnFastForward()
	{
		manager.EndCurrentEvent(this);
	}

	/// <summary>
	/// Called on events passed over when the chain rewinds. Reset any per-run state here.
	/// </summary>
	public virtual void OnRewind()
	{
	}

	public virtual string GetSerialisedString()
	{
		return string.Empty;
	}

	/// <summary>
	/// Receives the parts of GetSerialisedString, split on '%'.
	/// </summary>
	public virtual void DeserialiseTokens(string[] tokens)
	{
	}
}

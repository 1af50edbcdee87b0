/*
 * Steps through an ordered list of story events and stores its place in the save data. Each event
 * is entered in turn and calls back when it ends, which moves the index on. Events can also step
 * back, rewind the whole chain or ask for the next entry to wait one frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a chain of story events in order and serialises the progress through the chain.
/// </summary>
public class StoryEventManager : SerialisationBehaviour
{
	bool reachedEnd;
	bool hasBeenRewound;
	bool stopScheduled;
	bool enterOnUpdate;

	public List<StoryEvent> events = new List<StoryEvent>();

	public StoryEvent currentEvent { get; private set; }

	public StoryEvent firstEventAfterLoad { get; private set; }

	public int currentIndex { get; private set; }

	public bool finished
	{
		get
		{
			return reachedEnd;
		}
	}

	public override bool IsSingleInstance
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Token layout is index, reachedEnd, then one token per event in list order. For example,
	/// "2#false#a%b#c" restores index 2 and passes ["a","b"] and ["c"] to events 0 and 1.
	/// </summary>
	protected override void DeserialiseTokens(string[] tokens)
	{
		currentIndex = SerialisationUtility.DeserialiseInt(tokens[0]);
		reachedEnd = SerialisationUtility.DeserialiseBool(tokens[1]);
		for (int index = 0; index < events.Count; index++)
		{
			events[index].DeserialiseTokens(tokens[index + 2].Split('%'));
		}
	}

	public override string GetSerialisedString()
	{
		string result = SerialisationUtility.Serialise(currentIndex);
		result += serialisationSeparator;
		result += SerialisationUtility.Serialise(reachedEnd);
		for (int index = 0; index < events.Count; index++)
		{
			result += serialisationSeparator;
			result += events[index].GetSerialisedString();
		}
		return result;
	}

	new void Start()
	{
		// Each event gets this manager before anything is entered. A null reference in one event
		// is logged so the rest still start.
		foreach (StoryEvent storyEvent in events)
		{
			try
			{
				storyEvent.OnStart(this);
			}
			catch (NullReferenceException)
			{
				Debug.LogError("story chain \"" + name + "\" - START " + storyEvent.name + "threw a Null Reference Exception");
			}
		}

		// Zero is the default when there is no saved data; base.Start may replace it with the
		// saved index.
		currentIndex = 0;
		base.Start();
		if (hasBeenRewound)
		{
			currentIndex = 0;
		}
		EnterNextEvent();
	}

	/// <summary>
	/// Restarts the chain from the first event.
	/// </summary>
	public void Rewind(StoryEvent rewindEvent)
	{
		currentIndex = 0;
		reachedEnd = false;
		hasBeenRewound = true;
		foreach (StoryEvent storyEvent in events)
		{
			storyEvent.OnRewind();
		}
		EnterNextEvent();
	}

	/// <summary>
	/// Holds the chain for the rest of the frame: the event after the current one is entered on the next Update.
	/// </summary>
	public void ScheduleStop()
	{
		stopScheduled = true;
	}

	/// <summary>
	/// A deferred entry takes the whole frame, so the current event gets no update in that frame.
	/// </summary>
	void Update()
	{
		if (enterOnUpdate)
		{
			enterOnUpdate = false;
			EnterNextEvent();
			return;
		}

		try
		{
			if (currentIndex >= 0 && !finished)
			{
				currentEvent.OnEventUpdate();
			}
		}
		catch (NullReferenceException exception)
		{
			Debug.LogError("story chain \"" + name + "\" - Update " + currentEvent.name + " ( " + currentIndex + " ) threw a Null Reference Exception " + exception.Message);
		}
	}

	public void FastForward()
	{
		currentEvent.OnFastForward();
	}

	/// <summary>
	/// Enters the event at currentIndex, not the one after it; callers change the index first.
	/// </summary>
	void EnterNextEvent()
	{
		if (reachedEnd)
		{
			return;
		}

		// Skips this entry once and moves it to the next Update.
		if (stopScheduled)
		{
			stopScheduled = false;
			enterOnUpdate = true;
			return;
		}

		// An empty chain marks itself finished with index -1, so Update calls no event.
		if (events.Count <= 0)
		{
			currentIndex = -1;
			reachedEnd = true;
			return;
		}

		try
		{
			currentEvent = events[currentIndex];
			// Keeps the first event entered during this object's lifetime.
			if (firstEventAfterLoad == null)
			{
				firstEventAfterLoad = currentEvent;
			}
			currentEvent.OnEventEnter();
		}
		catch (NullReferenceException exception)
		{
			Debug.LogError("story chain \"" + name + "\" - ENTER " + currentIndex + " threw a Null Reference Exception");
			Debug.LogException(exception);
		}
	}

	/// <summary>
	/// Calls from any event other than the current one are ignored. With 3 events, ending index 1
	/// enters index 2, while ending index 2 sets reachedEnd and leaves the index at 2.
	/// </summary>
	public void EndCurrentEvent(StoryEvent storyEvent)
	{
		if (currentEvent == storyEvent && currentIndex + 1 <= events.Count - 1)
		{
			currentIndex++;
			EnterNextEvent();
		}
		else if (currentEvent == storyEvent && currentIndex + 1 > events.Count - 1)
		{
			reachedEnd = true;
		}
	}

	public void GoToPreviousEvent(StoryEvent storyEvent)
	{
		if (currentEvent == storyEvent)
		{
			if (currentIndex - 1 >= 0)
			{
				storyEvent.OnRewind();
				currentIndex--;
				EnterNextEvent();
			}
			else
			{
				// At index 0 the chain moves forward instead of going back.
				Debug.LogError("Trying to rewind to a previous event when already at the first event in a story. This is likely to be unwanted behaviour. Continuing story chain.");
				EndCurrentEvent(storyEvent);
			}
		}
	}

	/// <summary>
	/// Steps back, calling OnRewind on each event it passes, until it reaches an event with an exit
	/// condition, then enters that event. For [A(cond), B, C] with C current, it rewinds C and B
	/// and enters A.
	/// </summary>
	public void RewindToLastCondition(StoryEvent storyEvent)
	{
		if (currentEvent == storyEvent)
		{
			if (currentIndex - 1 >= 0)
			{
				storyEvent.OnRewind();
				currentIndex--;
				if (!events[currentIndex].hasExitCondition)
				{
					currentEvent = events[currentIndex];
					RewindToLastCondition(currentEvent);
				}
				else
				{
					EnterNextEvent();
				}
			}
			else
			{
				Debug.LogError("Trying to rewind to a previous event when already at the first event in a story. This is likely to be unwanted behaviour. Continuing story chain.");
				EndCurrentEvent(storyEvent);
			}
		}
	}
}

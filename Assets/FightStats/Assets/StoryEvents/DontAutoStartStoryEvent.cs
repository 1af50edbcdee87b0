/*
 * Holds a story at its start so that another event must move it on. Fast-forwarding records
 * completedOnce, and with autoStartAfterFirstTime set, a later entry then passes straight through.
 */
using UnityEngine;

public class DontAutoStartStoryEvent : StoryEvent
{
	public bool autoStartAfterFirstTime;

	bool completedOnce;

	public override string description
	{
		get
		{
			return "another story event must start this story";
		}
	}

	public override void OnEventEnter ()
	{
		if (autoStartAfterFirstTime && completedOnce)
		{
			EndEvent();
		}
	}

	public override void OnFastForward ()
	{
		EndEvent();
	}

	void EndEvent()
	{
		completedOnce = true;
		manager.EndCurrentEvent(this);
	}

	public override string GetSerialisedString ()
	{
		// Only completedOnce is saved, and DeserialiseTokens reads it back from the first token.
		string s = SerialisationUtility.Serialise(completedOnce);

		s += '%';
		return s;
	}

	public override void DeserialiseTokens (string[] tokens)
	{
		completedOnce = SerialisationUtility.DeserialiseBool(tokens[0]);
	}
}

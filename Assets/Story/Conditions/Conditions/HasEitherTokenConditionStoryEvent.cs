/*
 * Exit condition that ends once any of the listed tokens is held, checking on entry and on each
 * update.
 */
using UnityEngine;

public class HasEitherTokenConditionStoryEvent : StoryEvent {

	string token;
	public string[] tokens;

	public override bool hasExitCondition {
		get {
			return true;
		}
	}

	public override string description {
		get {
			return tokens.Length + " tokens";
		}
	}

	public override void OnEventEnter()
	{
        foreach (string t in tokens){
            if (TokenManager.instance.HasToken(t)){
                manager.EndCurrentEvent(this);
            }
        }
	}
	
	public override void OnEventUpdate ()
	{
        foreach (string t in tokens)
        {
            if (TokenManager.instance.HasToken(t))
            {
                manager.EndCurrentEvent(this);
            }
        }
	}
	
	public override void OnFastForward()
	{
		// Fast-forward grants the first listed token so the condition holds afterwards. The array
		// needs at least one entry.
		TokenManager.instance.AddToken(tokens[0]);
		manager.EndCurrentEvent (this);
	}

}

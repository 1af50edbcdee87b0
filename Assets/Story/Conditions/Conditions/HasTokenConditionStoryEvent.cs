/*
 * Exit condition that ends when the given token is held. It checks on entry, so a token already
 * held passes without waiting for an update. Fast-forward grants the token before ending.
 */
using UnityEngine;

public class HasTokenConditionStoryEvent : StoryEvent {

	public string token;

	public override bool hasExitCondition {
		get {
			return true;
		}
	}
	
	public override string description {
		get {
			return token;
		}
	}
	
	public override void OnEventEnter()
	{
        if (TokenManager.instance.HasToken(token))
        {
            manager.EndCurrentEvent(this);
        }
	}
	
	public override void OnEventUpdate ()
	{
        if ( TokenManager.instance.HasToken(token) )
        {
            manager.EndCurrentEvent(this);
        }
	}

	public override void OnFastForward()
	{
		TokenManager.instance.AddToken(token);
		manager.EndCurrentEvent (this);
	}
}

/*
 * Exit condition polled every update. It ends as soon as the token manager no longer holds the
 * given token; fast-forward ends it directly.
 */
using UnityEngine;

public class DoesNotHaveTokenStoryEvent : StoryEvent {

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

	public override void OnEventEnter(){
	}
	
	public override void OnEventUpdate ()
	{
		if(!TokenManager.instance.HasToken(token)){
			manager.EndCurrentEvent(this);
		}	
	}

	public override void OnFastForward()
	{
		manager.EndCurrentEvent(this);
	}
}

/*
 * Story event that activates or deactivates a Hint according to setActive, only when its current
 * state differs, and then ends immediately. Fast-forward repeats this.
 */
using UnityEngine;

public class HintStoryEvent : StoryEvent
{
	public Hint hint;
	public bool setActive = true;
    public override string description
    {
        get
        {
            if(hint != null){
                string description = (setActive) ? "Activate" : "Deactivate";
                return description + " " + hint.name;
            } else {
                return "not assigned";
            }
        }
    }

    public override void OnEventEnter()
    {
		if(setActive)
		{
			// Checking Activated first means repeat runs, such as fast-forward, don't call
			// Activate or Deactivate a second time.
			if(!hint.Activated) {hint.Activate();}
		}
		else
		{
			if(hint.Activated) {hint.Deactivate();}
		}
		manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward () {
		OnEventEnter();
	}
}

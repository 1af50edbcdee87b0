/*
 * Switches a UtilityAI component off on entry and ends the event from its update, using the timer
 * flag that the constructor sets.
 */
using UnityEngine;

public class DeactivateAIEvent : StoryEvent
{
	public UtilityAI UtilityAI;
	bool timer;
	float count;
	float duration = 0.1f;
	public override string description
	{
		get
		{
			return "AI off";
		}
	}


    public override void OnEventEnter()
    {
       
		UtilityAI.enabled = false;
       
    }

	public override void OnEventUpdate ()
	{
		if (timer == true)
		{
			count += Time.deltaTime;
			
			if (count > duration)
			{
				count = 0.0f;
			}
			
			timer = false;
			manager.EndCurrentEvent (this);
		}
	}

    public override void OnRewind()
    {
    }

    /// <summary>
    /// Skipping ends the event without touching the AI.
    /// </summary>
    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

	public DeactivateAIEvent(){
		timer = true;
	}
}

/*
 * Story event that sets one interaction's clickable flag, has it re-check clickability, and ends
 * immediately. A missing interaction is logged with the manager's name.
 */
using UnityEngine;

public class InteractionClickStateStoryEvent : StoryEvent
{
    public Interaction interaction;
    public bool clickable = true;

	public override string description
	{
        get
        {
            string state = (clickable) ? "clickable" : "unclickable";
            return interaction.name + " - " + state;
        }
    }

	public override void OnEventEnter()
	{
        if(interaction != null){
            interaction.SetClickable(clickable);
            // CheckClickable runs after SetClickable, so it sees the new flag.
            interaction.CheckClickable();
        } else {
            Debug.Log("Missing interaction: "+manager.name);
        }
		manager.EndCurrentEvent(this);
	}
	public override void OnFastForward () {
		OnEventEnter();
	}
}

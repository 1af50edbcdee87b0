/*
 * Story event that switches each listed line renderer handler on or off and ends immediately.
 * Enable runs before disable, so a handler listed in both ends up off.
 */
using UnityEngine;

public class SetLineRendererStatesStoryEvent : StoryEvent
{

    public LineRendererStateHandler[] EnableLines;
    public LineRendererStateHandler[] DisableLines;

	public override string description
	{
        get
        {
            return "Enable " + EnableLines.Length + ", Disable " + DisableLines.Length;
        }
    }

	public override void OnEventEnter()
	{
		// Entries are not null-checked, so every slot in both arrays must be assigned.
		for(int i=0; i<EnableLines.Length; i++){
            EnableLines[i].SetState(true);
        }
        for(int i=0; i<DisableLines.Length; i++){
            DisableLines[i].SetState(false);
        }
		manager.EndCurrentEvent(this);
	}
	public override void OnFastForward () {
		OnEventEnter();
	}
}

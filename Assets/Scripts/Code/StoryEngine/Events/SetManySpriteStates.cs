/*
 * Story event that enables every sprite handler in one list and disables every one in the other,
 * then ends. A handler in both lists finishes disabled because the disable loop runs second.
 */
using UnityEngine;

public class SetManySpriteStatesStoryEvent : StoryEvent
{
	public SpriteStateHandler[] EnableSprites;
    public SpriteStateHandler[] DisableSprites;

	public override string description
	{
        get
        {
            return "Enable " + EnableSprites.Length + ", Disable " + DisableSprites.Length;
        }
    }

	public override void OnEventEnter()
	{
		// Empty arrays just skip their loop; entries themselves are not null-checked.
		for(int i=0; i<EnableSprites.Length; i++){
            EnableSprites[i].SetState(true);
        }
        for(int i=0; i<DisableSprites.Length; i++){
            DisableSprites[i].SetState(false);
        }
		manager.EndCurrentEvent(this);
	}
	public override void OnFastForward () {
		OnEventEnter();
	}
}

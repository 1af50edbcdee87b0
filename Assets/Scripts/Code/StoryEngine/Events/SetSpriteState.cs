/*
 * Story event that sets one sprite state handler on or off according to enable and ends in the
 * same call. Fast-forward does the same.
 */
using UnityEngine;

public class SetSpriteStateStoryEvent : StoryEvent
{
    public SpriteStateHandler sprite;
    public bool enable = true;

	public override string description
	{
        get
        {
            return (enable ? "enable " : "disable ") + sprite.name;
        }
    }

	public override void OnEventEnter()
	{
        sprite.SetState(enable);
		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward () {
        OnEventEnter();
    }
}

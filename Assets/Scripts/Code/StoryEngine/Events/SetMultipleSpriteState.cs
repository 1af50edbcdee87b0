/*
 * Story event that gives every sprite handler in one list the same on or off state, then ends.
 * Fast-forward repeats it.
 */
using UnityEngine;

public class SetMultipleSpriteStatesStoryEvent : StoryEvent
{
    public SpriteStateHandler[] sprites;
    public bool enable = true;

	public override string description
	{
        get
        {
            return (enable ? "enable " : "disable ") + sprites.Length;
        }
    }

	public override void OnEventEnter()
	{
        foreach (SpriteStateHandler sprite in sprites) {
            // Null slots are logged with the manager's name and skipped, so one missing sprite
            // doesn't stop the others.
            if(sprite != null){
                sprite.SetState(enable);  
            } else {
                Debug.Log("missing sprite in ManySprites in "+manager.name.ToString());
            }
            
        }
		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward () {
        OnEventEnter();
    }
}

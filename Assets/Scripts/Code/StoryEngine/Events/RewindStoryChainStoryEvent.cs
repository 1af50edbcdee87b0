/// <summary>
/// Restarts its story chain from the first event.
/// </summary>
public class RewindStoryChainStoryEvent : StoryEvent
{
	public override void OnEventEnter()
	{
		// Passes itself so the manager knows which chain to restart.
		manager.Rewind(this);
	}
}

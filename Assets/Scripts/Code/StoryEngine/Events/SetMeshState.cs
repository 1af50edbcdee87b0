/*
 * Story event that sets one mesh state handler on or off according to enable and ends in the same
 * call. Fast-forward repeats it.
 */
using UnityEngine;

public class SetMeshStateStoryEvent : StoryEvent
{
    public MeshStateHandler mesh;
    public bool enable = true;

	public override string description
	{
        get
        {
            return (enable ? "enable " : "disable ") + mesh.name;
        }
    }

	public override void OnEventEnter()
	{
        mesh.SetState(enable);
		manager.EndCurrentEvent(this);
	}

    public override void OnFastForward () {
        OnEventEnter();
    }
}

using UnityEngine;

/// <summary>
/// Switches something on or off (a mesh, a sprite, ...) for the story; the state is saved with the level,
/// so a reloaded level shows what the story left.
/// </summary>
public abstract class StateHandler : SerialisationBehaviour
{
	public bool state { get; private set; }

	protected virtual void Awake()
	{
		// Starts from the scene's own state, so saving before any SetState keeps it.
		state = IsOn();
	}

	protected abstract bool IsOn();

	protected abstract void Apply(bool state);

	public void SetState(bool state)
	{
		this.state = state;
		Apply(state);
	}

	public override bool IsSingleInstance
	{
		get { return false; }
	}

	protected override void DeserialiseTokens(string[] tokens)
	{
		// Only the first token is read.
		SetState(SerialisationUtility.DeserialiseBool(tokens[0]));
	}

	public override string GetSerialisedString()
	{
		return SerialisationUtility.Serialise(state);
	}
}

using System;

/// <summary>
/// Something a character does (walk, speak, ...), run by its CharacterStateMachine: Execute starts it,
/// OnDone raises onDoneEvent when it is finished, Interupt stops it early.
/// </summary>
public abstract class CharacterAction {

	protected Character character;

	public event Action onDoneEvent;

	protected CharacterAction(Character character) {
		this.character = character;
	}

	public virtual bool Interuptable {
		get {
			return true;
		}
	}

	public virtual void Execute() {
	}

	public virtual void Interupt() {
	}

	protected void OnDone() {
		if (onDoneEvent != null) {
			onDoneEvent();
		}
	}
}

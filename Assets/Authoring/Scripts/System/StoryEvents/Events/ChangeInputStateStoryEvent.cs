/// <summary>
/// Sets touch input and, if affectsGUI is set, the inventory GUI's visibility to state, then ends
/// at once. Fast-forward applies the same change.
/// </summary>
public class ChangeInputStateStoryEvent : StoryEvent
{
	public bool state = true;
	public bool affectsGUI = true;

	public override string description
	{
		get
		{
			if (state)
			{
				return "Enable";
			}
			return "Disable";
		}
	}

	public override void OnEventEnter()
	{
		TouchManager.instance.inputEnabled = state;
		if (affectsGUI) 
		{
			InventoryGUI.instance.SetVisible(state);
		}
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward () {
		OnEventEnter();
	}
}

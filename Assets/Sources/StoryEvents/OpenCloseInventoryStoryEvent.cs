/*
 * Opens or closes the inventory panel through the InventoryGUI singleton and ends at once.
 * Fast-forward repeats the call, so the panel ends in the requested state.
 */
using UnityEngine;

public class OpenCloseInventoryStoryEvent : StoryEvent
{
    public OpenClose openClose;

    public enum OpenClose { open, close}

    public override string description
    {

        get
        {
           
            // Reads "Inventory open" or "Inventory close", taken from the enum name.
            return "Inventory " + openClose;

        }
    }

    public override void OnEventEnter()
    {
		
        switch (openClose)
        {
            case OpenClose.open:
                InventoryGUI.instance.OpenInventory();
                break;
            case OpenClose.close:
                InventoryGUI.instance.CloseInventory();
                break;
        }
            manager.EndCurrentEvent(this);

    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}

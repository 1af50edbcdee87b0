/*
 * Story event that opens the dead-head inventory panel and grants a body part by index if the
 * panel doesn't already hold it, then ends at once.
 */
using UnityEngine;

public class GiveHeadPartStoryEvent : StoryEvent
{
    public int bodyPartIndex;
	
    public override string description
    {
        get
        {
            return bodyPartIndex.ToString();
        }
    }

    public override void OnEventEnter()
    {
		// A part already held neither reopens the panel nor is granted again.
		if(!InventoryGUIDeadHeadPanel.instance.HasBodyPart(bodyPartIndex))
        {
            InventoryGUIDeadHeadPanel.instance.Open();
			InventoryGUIDeadHeadPanel.instance.GiveBodyPart(bodyPartIndex);
		}
		manager.EndCurrentEvent(this);
    }
	
	/// <summary>
	/// Fast-forward does nothing here: it grants no part and does not call EndCurrentEvent itself.
	/// </summary>
	public override void OnFastForward () {
		
	}
}

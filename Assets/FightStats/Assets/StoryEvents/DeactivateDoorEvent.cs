/*
 * Marks a Trigger as one-shot and makes an Interaction unclickable, then ends at once. Either
 * reference may be left empty, and its step is then skipped.
 */
using UnityEngine;

namespace JalviVo
{
	[RequireComponent(typeof(StoryEventManager))]
    public class DeactivateDoorEvent : StoryEvent
    {

		public Trigger trigger;
		public Interaction interaction;
		bool changeComplete;

        public override string description
        {
            get
            {
				// The description reads the current bTriggerOnce value, so its text changes after
				// the event has run.
				return trigger.name + " " + ((trigger.bTriggerOnce) ? "will" : "will not") +" be destroyed.";
            }
        }

        public override void OnEventEnter()
        {
			if (trigger != null)
			trigger.bTriggerOnce = true;
			if (interaction != null)
			{ interaction.SetClickable(false); interaction.CheckClickable(); }

          	manager.EndCurrentEvent(this);

        }

        public override void OnFastForward()
        {
			OnEventEnter ();
        }
    }
}

/*
 * Asks the manager to schedule a stop on entry. It then ends the event on the next update that
 * finds the timer flag set; both the constructor and each entry set that flag.
 */
using UnityEngine;

namespace JalviVo
{
	[RequireComponent(typeof(StoryEventManager))]
    public class PauseEvent : StoryEvent
    {
		bool timer;
		float count;
		float duration = 0.1f;
        public override string description
        {
            get
            {
                return "pause";
            }
        }


        public override void OnEventEnter()
        {
            if (manager != null)
            {
                manager.ScheduleStop();
            }
		timer = true;
        }

		public override void OnEventUpdate ()
		{
			if (timer == true)
			{
				count += Time.deltaTime;
				
				if (count > duration)
				{
					count = 0.0f;
				}
				
				timer = false;
				manager.EndCurrentEvent (this);
			}
		}

        public override void OnRewind()
        {
        }

        public override void OnFastForward()
        {
            // Fast-forwarding ends the event without requesting a stop.
            manager.EndCurrentEvent(this);
        }

		public PauseEvent(){
			timer = true;
		}
    }
}

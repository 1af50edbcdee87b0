/*
 * Counts down a number of updates after entry, then asks the manager to schedule a stop and ends.
 * Zero frames ends on the first update without any stop request.
 */
using UnityEngine;

namespace JalviVo
{
    [RequireComponent(typeof(StoryEventManager))]
    public class PauseForFramesEvent : StoryEvent
    {
        public int frames;
        int framesLeft;

        public override string description
        {
            get
            {
                return "pause for " + frames + " frames";
            }
        }

        public override void OnEventEnter()
        {
            framesLeft = frames;
        }

        /// <summary>
        /// Example: frames = 2 sets framesLeft to 2. The first update leaves 1, and the second
        /// reaches 0, then stops and ends.
        /// </summary>
        public override void OnEventUpdate()
        {
            if (frames == 0)
            {
                manager.EndCurrentEvent (this);
            }
            else if (--framesLeft <= 0)
            {
                manager.ScheduleStop();
                manager.EndCurrentEvent(this);
            }
        }

        public override void OnRewind()
        {
        }

        public override void OnFastForward()
        {
            manager.EndCurrentEvent(this);
        }
    }
}

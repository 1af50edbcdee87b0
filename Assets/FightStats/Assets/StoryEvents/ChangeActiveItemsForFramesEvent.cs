/*
 * Turns an ActiveChange on at entry and keeps the story waiting for a number of update frames
 * before ending. A rewind turns the change off and resets the frame count.
 */
using UnityEngine;

namespace JalviVo
{
    [RequireComponent(typeof(StoryEventManager))]
    public class ChangeActiveItemsForFramesEvent : StoryEvent
    {
        public ActiveChange activeChange;
        public int frames;

        /// <summary>
        /// framesPassed is reset only by OnRewind, not on entry.
        /// </summary>
        int framesPassed;
        
        public override string description
        {
            get
            {
                return "show:" + (activeChange.onForFrames.Length - 1) + " hide:" + (activeChange.offForFrames.Length - 1) + " for " + frames;
            }
        }

        public override void OnEventEnter()
        {
            activeChange.TurnOn();
        }

        public override void OnEventUpdate()
        {
            if (frames == 0)
            {
                manager.EndCurrentEvent (this);
            }

            // With frames = 3, this check sees framesPassed 0, 1, 2 and 3, and ends on the fourth
            // update.
            if (framesPassed >= frames)
            {
                manager.EndCurrentEvent(this);
            }
            framesPassed++;
        }

        public override void OnRewind()
        {
            activeChange.TurnOff();
            framesPassed = 0;
        }

        public override void OnFastForward()
        {
            manager.EndCurrentEvent(this);
        }
    }
}

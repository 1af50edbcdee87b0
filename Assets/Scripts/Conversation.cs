/*
 * Holds a conversation as a set of per-character timelines, each a list of timed events. An
 * interruption is passed to every event along with its timeline's character name. LastTime scans
 * all events for the latest end time, and AdjustTime pushes later starts back. Each OnEnable
 * creates missing lists, so these loops never meet a null list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Conversation : ScriptableObject
{
    public List<ConversationTimeline> timelines;

    void OnEnable()
    {
        // Creating the list when it is null lets OnConversationInterupted, LastTime and AdjustTime
        // iterate without null checks.
        if (timelines == null)
        {
            timelines = new List<ConversationTimeline>();
        }
    }

    public void OnConversationInterupted()
    {
        foreach (var timeline in timelines)
        {
            foreach (var timelineEvent in timeline.events)
            {
                // The character name comes from the owning timeline, not from the event.
                timelineEvent.OnConversationInterupted(timeline.characterName);
            }
        }
    }

    /// <summary>
    /// Gets the last time.
    /// </summary>
    /// <value>The last time.</value>
    public float LastTime
    {
        get
        {
            // Starting at 0 means an empty conversation, or one whose events all end at or before
            // 0, reports 0. For example, end times 2.5 and 4 give 4.
            float lastTime = 0;
            foreach (var timeline in timelines)
            {
                foreach (var timelineEvent in timeline.events)
                {
                    if(timelineEvent.endTime>lastTime)
                    {
                        lastTime = timelineEvent.endTime;
                    }
                }
            }
            return lastTime;
        }
    }

    /// <summary>
    /// Adjusts the time.
    /// </summary>
    /// <param name="startTime">Start time.</param>
    /// <param name="duration">Duration.</param>
    public void AdjustTime(float startTime, float duration)
    {
        foreach (var timeline in timelines)
        {
            foreach (var timelineEvent in timeline.events)
            {
                // The comparison is strict and only startTime moves. With startTime 3 and duration
                // 2, an event starting at 5 moves to 7, one starting at 3 stays, and end times are
                // left unchanged.
                if(timelineEvent.startTime>startTime)
                {
                    timelineEvent.startTime += duration;
                }
            }
        }
    }


}

[System.Serializable]
public class ConversationTimeline : ScriptableObject
{
    /// <summary>
    /// The name of the character.
    /// </summary>
    public string characterName = string.Empty;
    public List<ConversationTimelineEvent> events;

    private void OnEnable()
    {
        hideFlags = HideFlags.HideInHierarchy;
        if (events == null)
        {
            events = new List<ConversationTimelineEvent>();
        }
    }
}

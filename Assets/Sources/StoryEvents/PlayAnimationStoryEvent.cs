/*
 * Plays a clip by name on a SpriteAnimator with the set duration and loop flag. When
 * finishImemdiatly is false, EndEvent is handed to the animator as a callback, so the story waits
 * for the animator to call back. Otherwise the event ends right after playback starts.
 */
using UnityEngine;

public class PlayAnimationStoryEvent : StoryEvent
{

    public SpriteAnimator spriteToAnimate;
    public bool finishImemdiatly = true;
    public float duration = 3f;
    public bool loop;
    public AnimationClip clipToPlay;

    public override string description
    {

        get
        {
            return spriteToAnimate.name + " " + clipToPlay.name;

        }
    }

    public override void OnEventEnter()
    {

        if (finishImemdiatly == false)
        {
            spriteToAnimate.Play(clipToPlay.name, duration, loop, 0f, EndEvent);
        }
        else
        {
            spriteToAnimate.Play(clipToPlay.name, duration, loop, 0f);
            EndEvent();
        }

    }

    /// <summary>
    /// Fast-forward starts the clip the same way but also ends the event directly.
    /// </summary>
    public override void OnFastForward()
    {
        if (finishImemdiatly == false)
        {
            spriteToAnimate.Play(clipToPlay.name, duration, loop, 0f, EndEvent);
        }
        else
        {
            spriteToAnimate.Play(clipToPlay.name, duration, loop, 0f);
        }
        EndEvent();
    }

    private void EndEvent()
    {
        manager.EndCurrentEvent(this);
    }

}

/*
 * Story event that tints the listed sprite renderers along a gradient over duration seconds,
 * finishing on the gradient's end colour. Unlike the all-sprites version, it uses only the
 * assigned array and skips nothing.
 */
using UnityEngine;

public class TintSpritesStoryEvent : StoryEvent
{
    public SpriteRenderer[] spriteRenderers;
    public Gradient gradient;
    public float duration;
    private float progress;

    public override void OnEventEnter()
    {
        progress = 0;
        // Calling the update at once colours the sprites on the entry frame rather than on the
        // next update.
        OnEventUpdate();
    }

    public override string description
    {
        get
        {
            return "Tinting " + spriteRenderers.Length + " over " + duration + " seconds";
        }
    }

    public override void OnEventUpdate()
    {
        progress += Time.deltaTime;
        if (progress > duration)
        {
            SetSpritesEndColorAndExit();
        }
        // progress / duration picks the gradient point: halfway through the duration gives
        // Evaluate(0.5).
        Color t = gradient.Evaluate(progress / duration);
        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            sprite.color = t;
        }
    }

    public override void OnFastForward()
    {
        SetSpritesEndColorAndExit();
    }

    private void SetSpritesEndColorAndExit()
    {
        Color t = gradient.Evaluate(1);
        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            sprite.color = t;
        }
        manager.EndCurrentEvent(this);
    }
}

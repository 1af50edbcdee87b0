/*
 * Story event that tints every slot of a character's Spine skeleton along a gradient over duration
 * seconds, then applies the gradient's end colour and ends. Fast-forward jumps straight to the end
 * colour.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class TintCharacterStoryEvent : StoryEvent
{
    public Character character;
    public Gradient gradient;
    public float duration;
    private float progress;

    private List<Spine.Slot> allSlots = new List<Spine.Slot>();

    public override void OnEventEnter()
    {
        progress = 0;
        // Slots come from the first SkeletonAnimation in the character's children. Calling
        // OnEventUpdate straight away colours the slots on the entry frame.
        allSlots = character.GetComponentInChildren<SkeletonAnimation>().skeleton.Slots;
        OnEventUpdate();
    }

    public override string description
    {
        get
        {
            return "Tinting " + character + " over " + duration + " seconds";
        }
    }

    public override void OnEventUpdate()
    {
        progress += Time.deltaTime;
        if (progress > duration)
        {
            SetSpritesEndColorAndExit();
        }
        // With duration 4 and progress 1, the slots take the gradient's colour at 0.25.
        Color t = gradient.Evaluate(progress / duration);
        foreach (var slot in allSlots)
        {
            slot.SetColor(t);
        }
    }

    public override void OnFastForward()
    {
        SetSpritesEndColorAndExit();
    }

    private void SetSpritesEndColorAndExit()
    {
        Color t = gradient.Evaluate(1);
        foreach (var slot in allSlots)
        {
            slot.SetColor(t);
        }
        manager.EndCurrentEvent(this);
    }
}

/*
 * Sends one parameter value to every listed SpriteAnimationParamaters component and ends at once;
 * fast-forward repeats it. All components are first marked BeenTriggered. Then only the setter
 * matching parameterType is called, with Label and its value field.
 */
using UnityEngine;

public class SetAnimParamStoryEvent : StoryEvent
{

    public SpriteAnimationParamaters[] animators;
    private SpriteAnimationParamaters[] spriteAnimParams;
    public ParameterType parameterType;
    public enum ParameterType { Trigger, Bool, Int, Float }
    public string Label;
    public bool Bool;
    public int Int;
    public float Float;

    public override string description
    {

        get
        {

            // Shows only how many components are targeted.
            return animators.Length.ToString();

        }
    }

    public void Awake()
    {

    }


    public override void OnEventEnter()
    {
        // Entries are not null-checked here, so every array slot must be assigned.
        foreach (SpriteAnimationParamaters animator in animators)
        {
            animator.BeenTriggered = true;
        }

        if (parameterType == ParameterType.Bool)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                animator.setBool(Label, Bool);
            }
        }

        if (parameterType == ParameterType.Float)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                animator.setFloat(Label, Float);
            }
        }

        if (parameterType == ParameterType.Int)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                animator.setInt(Label, Int);
            }
        }

        // Trigger reads only Label. By contrast, Int with Label "state" and Int 3 calls
        // setInt("state", 3).
        if (parameterType == ParameterType.Trigger)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                animator.setTrigger(Label);
            }
        }

        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}

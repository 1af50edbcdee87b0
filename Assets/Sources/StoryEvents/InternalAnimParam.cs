/*
 * Serializable settings for pushing one animator parameter to a list of SpriteAnimationParamaters
 * components, embedded in other classes rather than run as a story event. DoAnimParams first marks
 * every assigned component as BeenTriggered. It then calls only the setter matching parameterType,
 * with Label and the matching value field; the other value fields are ignored. Null entries are
 * logged and skipped in every pass.
 */
using UnityEngine;

[System.Serializable]
public class InternalAnimParam {


    public enum ParameterType { Trigger, Bool, Int, Float }

    public SpriteAnimationParamaters[] animators;
    public ParameterType parameterType;
    public string Label;
    public bool Bool;
    public int Int;
    public float Float;


    public void DoAnimParams()
    {

        // Every component is marked before any value is sent.
        foreach (SpriteAnimationParamaters animator in animators)
        {
            if(animator != null){
            animator.BeenTriggered = true;
            }
            else
            {
                Debug.Log("Missing animator in CarryState");
            }
        }

        if (parameterType == ParameterType.Bool)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                if (animator != null)
                {
                    animator.setBool(Label, Bool);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }

        // Example: Float type with Label "speed" and Float 2 calls setFloat("speed", 2) on each
        // assigned component.
        if (parameterType == ParameterType.Float)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                if (animator != null)
                {
                    animator.setFloat(Label, Float);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }

        if (parameterType == ParameterType.Int)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                if (animator != null)
                {                  
                    animator.setInt(Label, Int);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }

        // Trigger needs only Label; the Bool, Int and Float values are not read.
        if (parameterType == ParameterType.Trigger)
        {
            foreach (SpriteAnimationParamaters animator in animators)
            {
                if (animator != null)
                {
                    animator.setTrigger(Label);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }


    }
}

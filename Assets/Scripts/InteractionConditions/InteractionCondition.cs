/*
 * Base for checks that gate an Interaction on the same object; OnCheckInteraction returns whether
 * the interaction may proceed.
 */
using UnityEngine;

[RequireComponent(typeof(Interaction))]
public abstract class InteractionCondition : MonoBehaviour
{
    public Dialogue dialogueOnFailure;

    protected Interaction interaction
    {
        get
        {
            return GetComponent<Interaction>();
        }
    }

    public abstract bool OnCheckInteraction();


}

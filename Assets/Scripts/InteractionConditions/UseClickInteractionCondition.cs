/*
 * Fails the first check and passes every later one, because hasRun is read before it is set.
 */
using UnityEngine;

public class UseClickInteractionCondition : InteractionCondition
{
    private bool hasRun;

    public override bool OnCheckInteraction()
    {
        bool result = hasRun;
        hasRun = true;
        return result;
    }
}

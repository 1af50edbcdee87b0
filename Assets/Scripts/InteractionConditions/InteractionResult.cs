/*
 * Base for effects of an Interaction: Start subscribes OnInteractionRan to that interaction's done
 * event.
 */
using UnityEngine;

[RequireComponent(typeof(Interaction))]
public abstract class InteractionResult : MonoBehaviour
{
    private void Start ()
    {
        GetComponent<Interaction>().onDoneEvent += OnInteractionRan;
    }
    protected virtual void OnInteractionRan()
    {
    }
}

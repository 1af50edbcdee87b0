/*
 * Base for components that answer a wrong item used on the sibling ModularInteraction. A subclass
 * claims items through WillHandleWrongItem, which sets handled so later listeners and the default
 * use dialogue stay out. OnWrongItem then runs, after a walk to walkDestination if one is
 * requested.
 */
using UnityEngine;
using JalviVo;

public abstract class OnWrongItemEventListener : MonoBehaviour {

    ModularInteraction interaction;

    public bool walkToBeforeExecuting;
    public Vector2 walkDestination;

    string itemName;

    protected virtual void Awake () {
        interaction = GetComponent<ModularInteraction>();
        interaction.onWrongItemUsed += DetermineIfWalking;
    }

    void DetermineIfWalking(string itemName, ref bool handled) {
        // A claim by an earlier listener stops this one entirely.
        if (handled) {
            return;
        }

        // Stored because OnDone may run later from the walk callback, which passes no arguments.
        this.itemName = itemName;

        if (WillHandleWrongItem(itemName)) {
            handled = true;
        } else {
            return;
        }

        if (walkToBeforeExecuting && handled) {
            var c = CharacterManager.instance.interactiveCharacter;

            var walkAction = new MoveToPointCharacterAction(c, walkDestination, true, false);

            walkAction.onDoneEvent += OnDone;

            c.stateMachine.RunAction(walkAction);
        } else {
            interaction.PointCharacterTowardsInteraction();

            OnDone();
        }
    }

    void OnDone() {
        OnWrongItem(itemName);
    }

    protected abstract bool WillHandleWrongItem(string itemName);

    protected abstract void OnWrongItem(string itemName);
}

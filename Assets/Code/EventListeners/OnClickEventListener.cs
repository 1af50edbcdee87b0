/*
 * Base for components that react to clicks on the sibling ModularInteraction. Awake subscribes to
 * its onClick event. Each click either turns the character to the interaction and runs DoAction at
 * once, or first walks the interactive character to walkDestination and does both when the walk
 * action reports done.
 */
using UnityEngine;

using JalviVo;

[RequireComponent(typeof(ModularInteraction))]
public abstract class OnClickEventListener : MonoBehaviour {

    protected ModularInteraction interaction;

    public bool walkToBeforeExecuting;
    public Vector2 walkDestination;

    protected virtual void Awake () {
        interaction = GetComponent<ModularInteraction>();
        // Subclasses that override Awake must call this base, or the click subscription never
        // happens.
        interaction.onClick += OnClick;
    }

    void OnClick() {
        if (walkToBeforeExecuting) {
            var c = CharacterManager.instance.interactiveCharacter;
            
            var walkAction = new MoveToPointCharacterAction(c, walkDestination, true, false);
            
            walkAction.onDoneEvent += WhenReachedWalkDestination;
            
            c.stateMachine.RunAction(walkAction);
        } else {
            interaction.PointCharacterTowardsInteraction();
            
            DoAction();
        }
    }

    void WhenReachedWalkDestination() {
        interaction.PointCharacterTowardsInteraction();
        
        DoAction();
    }

    protected abstract void DoAction();
}

/*
 * Walks the interactive character to a fixed point. For the duration it blocks touch input and
 * hides the inventory GUI by holding one token from each counter. On arrival it can make another
 * MoveToPointInteraction clickable and make itself unclickable. It then reapplies the collider
 * state and returns both tokens. The running flag is saved, so restoring a state saved mid-walk
 * restarts the walk from Start.
 */
using UnityEngine;

public class MoveToPointInteraction : Interaction
{
    public MoveToPointInteraction walkInteractionToActivate;
    public bool disableOnReachedDestination;
    private TokenCounter.Token inputDisabledToken;
    private TokenCounter.Token inventoryDisabledToken;
    bool running = false;

    override protected void Start()
    {
        base.Start();

        // running starts false, so this fires only when restored state set it before Start.
        if (running)
            DoInteraction();
    }

    /// <summary>
    /// Replaces the base gizmo so the destination sphere is drawn even when walkToBeforeInteracting
    /// is off.
    /// </summary>
    override protected void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Vector2 worldPos = transform.GetPosition2D() + pointToWalkToOffset;
        Gizmos.DrawWireSphere(new Vector3(worldPos.x, worldPos.y, 0f), walkToThresholdRadius);
    }

    override protected void DoInteraction()
    {
        running = true;
        // Each token is held until OnReachedDestination hands it back.
        inputDisabledToken = TouchManager.instance.disabledTokenCounter.AddToken();
        inventoryDisabledToken = InventoryGUI.instance.AddHideCounter();
        Character hc = CharacterManager.instance.interactiveCharacter;

        Vector2 interactionDestination = transform.GetPosition2D() + pointToWalkToOffset;
        // The move is built directly, not through CreateMoveAction, so no double-tap check applies
        // and both flags are passed as false.
        MoveToPointCharacterAction moveToAction = new MoveToPointCharacterAction(hc, interactionDestination, false, false);
        moveToAction.onDoneEvent += OnReachedDestination;
        hc.stateMachine.RunAction(moveToAction);
    }

    void OnReachedDestination()
    {
        if (walkInteractionToActivate != null)
        {
            // SetClickable only sets CanClick; CheckClickable applies it to the colliders.
            walkInteractionToActivate.SetClickable(true);
            walkInteractionToActivate.CheckClickable();
        }

        if (disableOnReachedDestination)
        {
            SetClickable(false);
        }

        CheckClickable();

        TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisabledToken);
        InventoryGUI.instance.RemoveHideCounter(inventoryDisabledToken);
        running = false;
    }

    public override string GetSerialisedString()
    {
        string serialisedString = base.GetSerialisedString();
        serialisedString += serialisationSeparator;
        serialisedString += SerialisationUtility.Serialise(running);
        return serialisedString;
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        base.DeserialiseTokens(tokens);
        // running is the last token, after the seven base tokens.
        running = SerialisationUtility.DeserialiseBool(tokens[tokens.Length - 1]);
    }

    /// <summary>
    /// Every later tap repeats the walk.
    /// </summary>
    protected override void DoInteractionAfterActivated()
    {
        DoInteraction();
    }
}

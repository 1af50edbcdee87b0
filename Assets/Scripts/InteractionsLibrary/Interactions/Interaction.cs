/*
 * Base class for tappable scene objects, deciding whether a tap becomes an item use, a walk then
 * an interaction, or a repeat interaction. OnTouchEnd is the entry point: it routes a selected
 * inventory item to OnUseItem, checks every InteractionCondition, then calls DoInteraction before
 * the first completion and DoInteractionAfterActivated after it. Subclasses override DoInteraction
 * and call this base version when done; it sets hasActivated and raises onDoneEvent.
 * checkInteraction enables the colliders only when all four of activated, CanClick,
 * PuzzleActiveState and CarryActiveState are true. The field hc holds the current interactive
 * character for subclasses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Collider2D components are the ones checkInteraction toggles and RectOverlapsCollider tests.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public abstract class Interaction : SerialisationBehaviour
{
    /// <summary>
    /// World-unit radius used by the gizmos to mark walk destinations.
    /// </summary>
    protected const float walkToThresholdRadius = 0.1f;
    /// <summary>
    /// A repeat tap on the same object within this many seconds counts as a double tap in
    /// CreateMoveAction; OnUseItem pushes lastTimePicked further back than this.
    /// </summary>
    const float doubleTapThreshold = 0.4f;

    public Interaction.Highlight highlight;

    /// <summary>
    /// Defaults to an empty array, so the condition loops run zero times when none are assigned.
    /// </summary>
    public InteractionCondition[] conditions = new InteractionCondition[0];
    public bool clickable = true;
    public bool walkToBeforeInteracting;

    [HideInInspector]
    public bool triggeredByClick = true;
    public bool walkToBeforeWrongItemResponse = false;
    public Vector2 pointToWalkToOffset;
    /// <summary>
    /// Time of the last tap stamped by CreateMoveAction or a subclass handler, compared against
    /// doubleTapThreshold.
    /// </summary>
    protected float lastTimePicked;    

    [HideInInspector]
    public bool activated = true;
    [HideInInspector]
    public bool PuzzleActiveState = true;
    [HideInInspector]
    public bool CarryActiveState = true;
    [HideInInspector]
    public bool hideModularHighlight;

    /// <summary>
    /// Set through SetClickable; checkInteraction combines it with the other three flags to produce
    /// clickable and the collider state.
    /// </summary>
    [HideInInspector]
    public bool CanClick;

    /// <summary>
    /// Filled only by checkInteraction after its end-of-frame wait; RectOverlapsCollider iterates
    /// it.
    /// </summary>
    Collider2D[] colliders;

    /// <summary>
    /// Holds the dialogue chosen by the latest OnUseItem; the walk-completion lambda there reads
    /// this field when the move ends, not when the lambda was queued.
    /// </summary>
    Dialogue dialogue;

    // This map allows to provide a different dialogue than a character default one
    // or playing a conversation timeline when player uses an inventory item on this interaction.
    // i.e. This way the Gavin Crystal interaction can make the player character respond
    // to drop Gavin-stuff items with something that over-rule the default response.
    public List<Mapping> wrongItemConversationMappings;

    /// <summary>
    /// Searched before wrongItemConversationMappings, so a dialogue mapping for an item wins over a
    /// conversation mapping.
    /// </summary>
    public List<KeyDialogueMapping> wrongItemDialogueMappings = new List<KeyDialogueMapping>();
    protected Character hc;

    /// <summary>
    /// A handler returns true when it consumed the item, which suppresses the default wrong-item
    /// response; with several subscribers, C# returns the last handler's result.
    /// </summary>
    public delegate bool ItemUsedDelegate(string itemName);
    public event ItemUsedDelegate onItemUsed;
    public event Action onDoneEvent;

    /// <summary>
    /// Clears both progress flags, copies the inspector values into CanClick and activated, and
    /// queues the collider update for the end of the frame.
    /// </summary>
    virtual protected void Start()
    {
        hasActivated = false;
        interactedWithOnce = false;
        clickable = clickable;
        SetClickable(clickable);
        SetActive(activated);
        CheckClickable();
        base.Start();
    }

    public void SetClickable(bool canBeClicked)
    {
        CanClick = canBeClicked;
    }

    public void SetActive(bool active)
    {
        activated = active;
    }

    public void SetPuzzle(bool puzzleAffected)
    {
        PuzzleActiveState = puzzleAffected;
    }

    public void SetCarry(bool carryAffected)
    {
        CarryActiveState = carryAffected;
    }

    public void CheckClickable()
    {
        StartCoroutine(checkInteraction());
    }

    public IEnumerator checkInteraction()
    {
        // The flags are read only after this wait, so changes made to them later in the same frame
        // still take effect.
        yield return new WaitForEndOfFrame();
        colliders = transform.GetComponents<Collider2D>();
        // The two conditions are complements, so exactly one branch runs. Example: activated true
        // but CarryActiveState false clears clickable and disables every collider.
        if (activated && CanClick && PuzzleActiveState && CarryActiveState)
        {
            clickable = true;
            foreach (Collider2D col in colliders)
                col.enabled = true;
        }
        if (!activated || !CanClick || !PuzzleActiveState || !CarryActiveState)
        {
            clickable = false;
            foreach (Collider2D col in colliders)
                col.enabled = false;
        }
    }


    /// <summary>
    /// new hides an inherited member of the same name, so code holding a base-class reference reads
    /// that member, not this property.
    /// </summary>
    new public bool hasActivated
    {
        get;
        protected set;
    }

    public bool interactedWithOnce
    {
        get;
        protected set;
    }
    
    virtual protected string gizmoIconName
    {
        get
        {
            return "Icons/InteractionDefaultIcon.png";
        }
    }

    virtual protected void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, gizmoIconName, true);
    }

    virtual protected void OnDrawGizmosSelected()
    {
        if (walkToBeforeInteracting)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(pointToWalkToOffset + transform.GetPosition2D(), walkToThresholdRadius);
        }
    }   

	/// <summary>
	/// The selected item is read at tap time and drives three outcomes: the special companion-item
	/// path, generic item use, or deselection after the interaction.
	/// </summary>
	public virtual void OnTouchEnd(OnTapData data)
	{
        bool inventoryItemUsed = false;
        
		if (InventoryManager.instance.selectedItem != null)
		{
            print(InventoryManager.instance.selectedItem.nameLocalisationKey);
			inventoryItemUsed = true;
		}

		HighlightManager.instance.ShowInteractHighlight(this);

        // The "Gavin" and "Robot" items bypass the normal flow and are always deselected in
        // HandleGavinItemTouchEnd.
        if (InventoryManager.instance.selectedItem != null && (InventoryManager.instance.selectedItem.nameLocalisationKey == "Gavin" || InventoryManager.instance.selectedItem.nameLocalisationKey == "Robot"))
        {
            HandleGavinItemTouchEnd();
            return;
        }

        // Exact type comparisons, so a subclass of either type still takes the generic item path.
        if (this.GetType() != typeof(UseItemInteraction) && this.GetType() != typeof(EnterOtherSceneInteraction))
        {
            // OnUseItem returns false only when no response dialogue exists, so true means the
            // item was answered, the item is deselected, and the tap ends here.
            if (InventoryManager.instance.selectedItem != null && OnUseItem(InventoryManager.instance.selectedItem))
            {
                inventoryItemUsed = false;
                InventoryManager.instance.DeselectItem();
                return;
            }
        }

        PointCharacterTowardsInteraction();

        // interaction ignoring conditions
        foreach (InteractionCondition condition in conditions)
        {
            // Reset for every condition checked, so with any condition present the deselect below
            // is skipped; with none it keeps its value.
            inventoryItemUsed = false;
            if (!condition.OnCheckInteraction())
                return; // If at least one condition is not met, interaction is not triggered
        }
        
        // Before first completion the walk can come first; afterwards the subclass decides in
        // DoInteractionAfterActivated, which is empty by default.
        if (!hasActivated)
        {
            if (walkToBeforeInteracting)
            {
                CreateMoveAction(DoInteraction);
            }
            else
            {
                DoInteraction();
            }
        }
        else
        {
            DoInteractionAfterActivated();
        }

        if (inventoryItemUsed && this.GetType() != typeof(UseItemInteraction) && this.GetType() != typeof(SelectGavinInteraction))
        {
            InventoryManager.instance.DeselectItem();
        }

        inventoryItemUsed = false;
	}

    /// <summary>
    /// itemUsed stays true only when no item response ran: it becomes false for
    /// EnterOtherSceneInteraction or when OnUseItem returns true. Example: "Robot" on a
    /// UseItemInteraction skips OnUseItem, so itemUsed stays true. The value tells the matching
    /// SelectGavinInteraction instance whether to run its dialogue on deselect.
    /// </summary>
    private void HandleGavinItemTouchEnd()
    {
        string itemName = InventoryManager.instance.selectedItem.nameLocalisationKey;
        bool itemUsed = true;

        if (GetType() == typeof(EnterOtherSceneInteraction))
        {
            itemUsed = false;
        }

        if (this.GetType() != typeof(UseItemInteraction) && this.GetType() != typeof(EnterOtherSceneInteraction))
        {
            if (OnUseItem(InventoryManager.instance.selectedItem))
            {
                itemUsed = false;
            }
        }

        if (itemName == "Gavin")
        {
            SelectGavinInteraction.gavinInstance.RunDialogueOnDeselect = itemUsed;
        }
        else if (itemName == "Robot")
        {
            SelectGavinInteraction.robotInstance.RunDialogueOnDeselect = itemUsed;
        }
        else
        {
            Debug.LogError(string.Format("Interaction.OnTouchEnd handling unkown Gavin item. This will result in undesired behaviour."));
        }

        InventoryManager.instance.DeselectItem();
    }
	
	/// <summary>
	/// Sets hc, stops the character and idles it, then faces it horizontally toward this object.
	/// </summary>
	public void PointCharacterTowardsInteraction()
	{
		hc = CharacterManager.instance.interactiveCharacter;
		hc.mover.StopMovement();
		hc.animationController.ChangeState(CharacterAnimationState.Idle);
		
		Vector2 interactionPosition = transform.GetPosition2D();
		Vector2 interactionDirection = interactionPosition - hc.transform.GetPosition2D();

        Debug.DrawLine(hc.transform.GetPosition2D(), hc.transform.GetPosition2D() + interactionDirection, Color.red, 1f);

		// Only the x sign survives: a target at (3, 5) from the character normalises to (1, 0),
		// and one straight above gives the zero vector.
		interactionDirection.y = 0f;
		interactionDirection.Normalize();
		
		hc.characterHeading.SetHeading(interactionDirection.GetHeading());
	}
	
	/// <summary>
	/// Finds the response to using an item. An onItemUsed subscriber may claim it; otherwise a
	/// dialogue mapping is tried, then a conversation mapping, then the item's default dialogue
	/// lists. The Gavin-specific list is used when the interactive character has that name and the
	/// list is not empty. Returns false only when nothing can answer, and true in every other case.
	/// </summary>
	public virtual bool OnUseItem(InventoryItem item)
	{
        // Example: at Time.time 20 this gives 18.6, a gap of 1.4, so the next CreateMoveAction
        // can't treat a tap as a double tap.
        lastTimePicked = Time.time - doubleTapThreshold - 1.0f;

		hc = CharacterManager.instance.interactiveCharacter;
        string itemUsed = item.nameLocalisationKey.ToString();

        bool customItemUsed = false;

        if (onItemUsed != null)
        {
            customItemUsed = onItemUsed(itemUsed);
        }

        if (!customItemUsed)
        {
            KeyDialogueMapping map = wrongItemDialogueMappings.Find(mapping => mapping.key == item.nameLocalisationKey);
            Mapping mapping = wrongItemConversationMappings.Find(m => m.itemName == itemUsed);

            dialogue = null;
            Conversation conversation = null;

            if (map != null)
                dialogue = map.dialogue;
            else if (map == null && mapping != null)
                conversation = mapping.conversation;

            if (map == null && mapping == null)
            {
                if (hc.name == CharacterNames.GetNameStringForCharacter(CharacterNames.NamedCharacter.Gavin) && item.defaultGavinUseDialogue.Count > 0)
                    dialogue = item.defaultGavinUseDialogue.GetRandom();
                else if (item.defaultUseDialogue.Count > 0)
                    dialogue = item.defaultUseDialogue.GetRandom();
                else
                {
                    Debug.LogError("interaction " + name + " missed dialogue for item " + item.nameLocalisationKey);
                    return false;
                }
            }

            PointCharacterTowardsInteraction();
            if (dialogue != null)
            {
                // With walkToBeforeWrongItemResponse, the response starts from the move's
                // completion callback.
                if (walkToBeforeWrongItemResponse)
                {
                    var action = CreateMoveAction();
                    action.onDoneEvent += () => { hc.RunDialogue(dialogue); };
                    hc.stateMachine.RunAction(action);
                }
                else
                {
                    hc.RunDialogue(dialogue);
                }
            }
            else if (conversation != null)
            {
                if (walkToBeforeWrongItemResponse)
                {
                    var action = CreateMoveAction();
                    action.onDoneEvent += () => { ConversationTimelineManager.instance.RunConversation(conversation, null); };
                    hc.stateMachine.RunAction(action);
                }
                else
                {
                    ConversationTimelineManager.instance.RunConversation(conversation, null);
                }
            }
        }
        
        return true;
	}

    /// <summary>
    /// Builds and runs a move to this position plus pointToWalkToOffset, attaches callback to the
    /// move's completion, and returns the action. Example: taps at 5.0 and 5.3 on this object with
    /// every condition passing give silenceAutoWalk true. If a condition fails on such a repeat
    /// tap, the method returns early without the callback and without running the action.
    /// </summary>
    public MoveToPointCharacterAction CreateMoveAction(Action callback = null)
    {
        hc = CharacterManager.instance.interactiveCharacter;
        
        MoveToPointCharacterAction movetoAction = null;

        // if player have pressed twice on this we dont want him to start walking because..
        // 1. it would getting annoying to player during gameplay
        // 2. when running a cutscene and player clicks on an interactable indicator the play should not start walking.
        if (TouchManager.instance.lastPickedObject == transform && Time.time - lastTimePicked < doubleTapThreshold)
        {
            // Interaction ignoring conditions
            foreach (InteractionCondition condition in conditions)
            {
                if (!condition.OnCheckInteraction())
                {
                    lastTimePicked = Time.time;
                    movetoAction = new MoveToPointCharacterAction(hc, transform.GetPosition2D() + pointToWalkToOffset, activateColliders: true, silenceAutoWalk: false);
                    return movetoAction;
                }
            }

            movetoAction = new MoveToPointCharacterAction(hc, transform.GetPosition2D() + pointToWalkToOffset, activateColliders: true, silenceAutoWalk: true);
        }
        else
        {
            lastTimePicked = Time.time;
            movetoAction = new MoveToPointCharacterAction(hc, transform.GetPosition2D() + pointToWalkToOffset, activateColliders: true, silenceAutoWalk: false);
        }

        if (callback != null)
            movetoAction.onDoneEvent += callback;

        hc.stateMachine.RunAction(movetoAction);

        return movetoAction;
    }

    /// <summary>
    /// Only enabled BoxCollider2D components count. Their bounds are world-space axis-aligned
    /// boxes, so a rotated box is tested by its enclosing rectangle.
    /// </summary>
    public bool RectOverlapsCollider(Rect otherRect)
    {
        foreach (var c in colliders)
        {
            if (c.enabled)
            {
                BoxCollider2D box = c as BoxCollider2D;
                if (box != null)
                {
                    if (otherRect.Overlaps(new Rect(box.bounds.min, box.bounds.size)))
                        return true;
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Besides DeserialiseTokens, this is the only place in this class that sets hasActivated,
	/// which sends later taps to DoInteractionAfterActivated.
	/// </summary>
	protected virtual void DoInteraction()
	{
        interactedWithOnce = true;
        hasActivated = true;

        if (onDoneEvent != null)
            onDoneEvent();
    }

	protected virtual void DoInteractionAfterActivated()
	{}

    /// <summary>
    /// Token order must match GetSerialisedString; subclasses append their own tokens after these
    /// seven and read them from the end of the array.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens)
    {
        hasActivated = SerialisationUtility.DeserialiseBool(tokens[0]);
        clickable = SerialisationUtility.DeserialiseBool(tokens[1]);
        interactedWithOnce = SerialisationUtility.DeserialiseBool(tokens[2]);
        activated = SerialisationUtility.DeserialiseBool(tokens[3]);
        CanClick = SerialisationUtility.DeserialiseBool(tokens[4]);
        PuzzleActiveState = SerialisationUtility.DeserialiseBool(tokens[5]);
        CarryActiveState = SerialisationUtility.DeserialiseBool(tokens[6]);
    }

    /// <summary>
    /// Seven values joined by serialisationSeparator with no trailing separator, in the same order
    /// DeserialiseTokens reads them.
    /// </summary>
    public override string GetSerialisedString()
    {
        string serialized = "";
        serialized += SerialisationUtility.Serialise(hasActivated);
        serialized += serialisationSeparator;
        serialized += SerialisationUtility.Serialise(clickable);
        serialized += serialisationSeparator;
        serialized += SerialisationUtility.Serialise(interactedWithOnce);
        serialized += serialisationSeparator;
        serialized += SerialisationUtility.Serialise(activated);
        serialized += serialisationSeparator;
        serialized += SerialisationUtility.Serialise(CanClick);
        serialized += serialisationSeparator;
        serialized += SerialisationUtility.Serialise(PuzzleActiveState);
        serialized += serialisationSeparator;
        serialized += SerialisationUtility.Serialise(CarryActiveState);
        return serialized;
    }

    public override bool IsSingleInstance { get { return false; } }
    #region Enums

    /// <summary>
    /// ClickAndHover is an alias with Default's value 0, so Ring is 1 and later values count up
    /// from there.
    /// </summary>
    public enum Highlight { Default, ClickAndHover = Default, Ring, ExitUp, ExitDown, ExitLeft, ExitRight, StairsUp, StairsDown, SwapView, Speech, GavinLift, GavinPlace, GavinClick, Hidden, Aim };

    #endregion

    #region Classes
    /// <summary>
    /// One entry of wrongItemConversationMappings, matched on itemName by OnUseItem.
    /// </summary>
    [Serializable]
    public class Mapping
    {
        public string itemName = null;
        public Conversation conversation = null;
        public bool removeItemFromInventory;
    }
    #endregion

}

/*
 * Runs a switchboard puzzle. Two cables plugged into slots form a coordinate string (blue slot
 * name, then red), which is matched against CorrectCombo to choose the conversation that call()
 * plays. Conversations flagged completesPuzzle step through completionSlots, and unlockSafe
 * finishes the PopupPuzzle once all slots are used. A name cycler steps through cycledNames and
 * shows a tick for customers already called. Enabled gates matching. Enabled, the displayed
 * customer's coordinates and each combo's called flag are saved and restored through the
 * serialisation string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SwitchboardPuzzle : SerialisationBehaviour
{
    private PopupPuzzle popupPuzzle;

    [HideInInspector]
    public bool Wire1Correct;
    [HideInInspector]
    public bool Wire2Correct;
    [HideInInspector]
    public bool bothWiresPlugged;

    /// <summary>
    /// Slot names written by the blue (Lcoord) and red (Rcoord) cables. Joined, they form the key
    /// compared with ComboConvo.Coordinates; for example, AII plus CIV gives AIICIV.
    /// </summary>
    [HideInInspector]
    public string Lcoord;
    [HideInInspector]
    public string Rcoord;

    [HideInInspector]
    public string currentCoordinates;

    public bool Enabled;

    //use combo convos
    [Serializable]
    public class ComboConvo
    {
        public string Coordinates;

        public string CustomerName;
        public string CustomerSurname;

        public string prettyCoordString;

        public Conversation convo;
        public Conversation repeatConvo;

        public bool completesPuzzle;
        public bool partOfCycler;

        /// <summary>
        /// Set on the first call and saved. After that, call() prefers repeatConvo, and the cycler
        /// shows a tick for this customer.
        /// </summary>
        [HideInInspector]
        public bool called;
    }

    public List<ComboConvo> CorrectCombo;

    /// <summary>
    /// currentConvo is the combo chosen by the plugged cables; currentNameConvo is the customer
    /// shown by the cycler.
    /// </summary>
    ComboConvo currentConvo;
    ComboConvo currentNameConvo;

    public slotTrigger[] slotTriggers;

    public telegramCable BlueWire; //always plug in first 
    public telegramCable RedWire; //always plug in second

    public SoundSource PlugIn;
    public SoundSource PlugOut;

    public int currentCycleInt;
    public Animator nameCycler;

    [HideInInspector]
    public bool correct;

    //use completion slots
    [Serializable]
    public class CompletionSlots
    {
        public bool State;
        public SpriteStateHandler[] onSprites;
        public SpriteStateHandler[] offSprites;
    }

    public CompletionSlots[] completionSlots;

    CompletionSlots currentCorrectSlot;

    /// <summary>
    /// Number of completion slots used so far; unlockSafe requires it to equal
    /// completionSlots.Length.
    /// </summary>
    public int currentCompletion;

    public Conversation blankConvo;

    public SoundSource HangupSound;

    public UILabel currentName;
    public UILabel currentSurname;
    public UILabel currentPrettyCoord;

    public UI2DSprite currentTickSprite;

    //cycled names
    public List<ComboConvo> cycledNames;

    private string currentNameCoords = string.Empty;

    public event Action onDoneEvent;

    public bool canPlaySound = true;

    protected override void DeserialiseTokens(string[] tokens)
    {
        // Token layout: enabled flag, displayed customer coordinates, combo count, then one called
        // flag per combo in CorrectCombo order. Saved flags beyond the current list length are
        // skipped.
        Enabled = SerialisationUtility.DeserialiseBool(tokens[0]);
        currentNameCoords = tokens[1];
        int tokenCount = SerialisationUtility.DeserialiseInt(tokens[2]);
        for (int i = 0; i < tokenCount; ++i)
        {
            if (i >= CorrectCombo.Count)
            {
                break;
            }
            CorrectCombo[i].called = SerialisationUtility.DeserialiseBool(tokens[3 + i]);
        }
    }

    public override string GetSerialisedString()
    {
        // Example with three combos: Enabled, coordinates, 3, then three flags, joined by
        // serialisationSeparator in the same order DeserialiseTokens reads them.
        string state = SerialisationUtility.Serialise(Enabled);
        state += serialisationSeparator + currentNameCoords;
        state += serialisationSeparator + CorrectCombo.Count.ToString();
        for (int i = 0; i < CorrectCombo.Count; ++i)
        {
            state += serialisationSeparator + SerialisationUtility.Serialise(CorrectCombo[i].called);
        }
        return state;
    }

    public override bool IsSingleInstance
    {
        get
        {
            return false;
        }
    }

    public override void Start()
    {
        base.Start();
        // Slot 0 is the first target. Each combo that is already called and completes the puzzle
        // advances one slot, so two such combos leave currentCorrectSlot at slot 1 and
        // currentCompletion at 2.
        currentCorrectSlot = completionSlots[currentCompletion];
        popupPuzzle = GetComponent<PopupPuzzle>();
        foreach (ComboConvo combo in CorrectCombo)
        {
            if (combo.called && combo.completesPuzzle)
            {
                SetNextCompleteSlot();
            }
        }

        // collectCycleCustomers appends to cycledNames, which must end up non-empty for the
        // indexing below. A saved coordinate that is not found falls back to index 0.
        collectCycleCustomers();
        currentCycleInt = 0;
        if (!string.IsNullOrEmpty(currentNameCoords))
        {
            currentCycleInt = cycledNames.FindIndex(convo => convo.Coordinates == currentNameCoords);
            if (currentCycleInt < 0)
            {
                currentCycleInt = 0;
            }
        }
        currentNameConvo = cycledNames[currentCycleInt];
        currentNameCoords = currentNameConvo.Coordinates;
        setCurrentCycle();
        setCurrentTick();
    }

    public void SetEnabled(bool state)
    {
        // Only a change to enabled reruns the match on the current cables, so cables plugged in
        // before the fuse is placed are matched once it is.
        bool hasChanged = Enabled != state;
        Enabled = state;
        if (hasChanged && Enabled)
        {
            checkConvoCoords(Lcoord + Rcoord);
        }
    }

	public void checkBothSlotted () {

        //if both wires are slotted and the fuse has been placed
        if (BlueWire.slotted && RedWire.slotted && Enabled)
        {
            bothWiresPlugged = true;
            currentCoordinates = Lcoord + Rcoord;

            // FirstOrDefault yields null when nothing matches, so Contains fails and a temporary
            // ComboConvo playing blankConvo is used instead. That combo never completes the
            // puzzle, and its called flag is not saved.
            ComboConvo tempcombo = CorrectCombo.FirstOrDefault(i => i.Coordinates == currentCoordinates);

            if (CorrectCombo.Contains(tempcombo))
            {
                currentConvo = tempcombo;
            }
                else
                {
                    Debug.Log("not a valid convo. Going with blank");
                    currentConvo = new ComboConvo();
                    currentConvo.completesPuzzle = false;
                    currentConvo.convo = blankConvo;
                }
        }

        else
        {
            bothWiresPlugged = false;
        }
    }

    public void call()
    {
        if (bothWiresPlugged)
        {
            // A combo that has already been called plays repeatConvo when one is set; otherwise it
            // plays convo, which for a completing combo has been swapped to blankConvo.
            Conversation convo = currentConvo.convo;
            if (currentConvo.called && currentConvo.repeatConvo != null)
            {
                convo = currentConvo.repeatConvo;
            }
            ConversationTimelineManager.instance.RunConversation(convo, null);
            currentCoordinates = string.Empty;

            // Both cables stay locked after a call until something sets canBeGrabbed again, such
            // as telegramCable.ResetWirePos.
            RedWire.canBeGrabbed = false;
            BlueWire.canBeGrabbed = false;

            // First call only: a completing combo uses up one completion slot and is then switched
            // to blankConvo. The tick appears if the called customer is the one currently on the
            // cycler.
            if (!currentConvo.called)
            {
                currentConvo.called = true;
                if (currentConvo.completesPuzzle == true)
                {
                    SetNextCompleteSlot();
                    currentConvo.convo = blankConvo;
                }
                if (currentConvo == currentNameConvo)
                {
                    currentTickSprite.enabled = true;
                }
            }
        }
    }

    public void checkConvoCoords(string Coordinates) //check if the coordinates correspond to a convo
    {
        currentCoordinates = Coordinates;
        // Cleared first, so coordinates that match no combo, or a disabled switchboard, leave
        // call() doing nothing.
        bothWiresPlugged = false;
        foreach (ComboConvo combo in CorrectCombo)
        { 
            if (currentCoordinates == combo.Coordinates)
            {
                if (Enabled)
                {
                    checkBothSlotted();
                }

                if (!Enabled)
                {
                    Debug.Log("no fuse");
                }
            }
        }
    }

    public void collectCycleCustomers ()
    {
        foreach(ComboConvo convo in CorrectCombo)
        {
            if (convo.partOfCycler == true)
            {
                cycledNames.Add(convo);
            }
        }
    }

    public void readyNextCycle()
    {
        // Only updates data; the labels and tick are refreshed separately by setCurrentCycle and
        // setCurrentTick.
        currentNameConvo = cycledNames[currentCycleInt];
        currentNameCoords = currentNameConvo.Coordinates;
    }

    public void setCurrentCycle()
    {
        currentName.text = currentNameConvo.CustomerName;
        currentSurname.text = currentNameConvo.CustomerSurname;
        currentPrettyCoord.text = currentNameConvo.prettyCoordString;
    }

    public void setCurrentTick()
    {
        currentTickSprite.enabled = currentNameConvo.called;
    }

    public void cycleUpOneCustomer()
    {
        currentTickSprite.enabled = false;
        nameCycler.SetTrigger("spinUp");
        // Wraps backward: with three customers, index 0 moves to 2.
        if (currentCycleInt > 0)
        {
            currentCycleInt--;
        }
        else
        {
            currentCycleInt = cycledNames.Count - 1;
        }
        readyNextCycle();
    }

    public void cycleDownOneCustomer()
    {
        currentTickSprite.enabled = false;
        nameCycler.SetTrigger("spin");
        // Wraps forward: with three customers, index 2 moves to 0.
        if (currentCycleInt < cycledNames.Count - 1)
        {
            currentCycleInt++;
        }
        else
        {
            currentCycleInt = 0;
        }
        readyNextCycle();
    }


    public void SetNextCompleteSlot ()
    {
        // Stops once every slot is used, so currentCompletion never exceeds
        // completionSlots.Length.
        if (currentCompletion < completionSlots.Length)
        {
            currentCorrectSlot = completionSlots[currentCompletion];
            currentCompletion++;
        }
    }

    public void SetSprites ()
    {
        foreach (SpriteStateHandler sprite in currentCorrectSlot.onSprites)
        {
            sprite.SetState(true);
        }

        foreach (SpriteStateHandler sprite in currentCorrectSlot.offSprites)
        {
            sprite.SetState(false);
        }
    }

    public void disableAllSlots ()
    {
        // Slot colliders are open only while a cable is dragged, so the probe can detect slots
        // only then.
        foreach (slotTrigger trigger in slotTriggers)
        {
            trigger.setEnabled(false);
        }
    }

    public void enableAllSlots()
    {
        foreach (slotTrigger trigger in slotTriggers)
        {
            trigger.setEnabled(true);
        }
    }

    public void unlockSafe()
    {
        // Finishes only after every completion slot is used, and marks the popup completed before
        // calling puzzleComplete.
        if (currentCompletion == completionSlots.Length)
        {
            popupPuzzle.completed = true;
            popupPuzzle.puzzleComplete();
        }
    }
}

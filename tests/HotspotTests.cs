/*
 * Taps hotspots in a staged level and checks what each kind does, along with the story events that
 * wait on them. The kinds covered are dialogues and conversations, walking, item use, scene
 * changes, conditions and results, listeners, proximity zones, highlights, popups and hints. Play
 * stages the level, adds a Coin item with a default use line and a Gavin item to the first
 * inventory database, starts counting dialogues and lets half a second pass. Hotspots are made in
 * the build callback, which runs inside Stage, so the variables that hold them are declared before
 * Play and filled there. Reload checks which hotspot state survives reloading the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Hotspots of every kind, tapped as a player taps them, with their conditions, results, listeners and gates.</summary>
public class HotspotTests : StageTest
{
    /// <summary>
    /// Dialogue starts counted from Play onward.
    /// </summary>
    int said;

    /// <summary>
    /// Stage runs first, so the inventory database exists before the two items are added to it.
    /// </summary>
    void Play(Func<StoryEvent[]> build = null)
    {
        Stage(build);
        var items = InventoryManager.instance.databases[0].items;
        items.Add(new InventoryItem { nameLocalisationKey = "Coin", defaultUseDialogue = new List<Dialogue> { Scenes.Lines("PaintingLookAgain") } });
        items.Add(new InventoryItem { nameLocalisationKey = "Gavin" });
        DialogueManager.instance.onRunDialogueStarted += () => said++;
        Engine.Seconds(0.5f);
    }

    /// <summary>
    /// Turns off walking to the hotspot first, so a tap acts on it straight away unless a test sets
    /// its own walk options.
    /// </summary>
    static T Spot<T>(string name, float x, float y) where T : Interaction
    {
        var spot = Scenes.Hotspot<T>(name, new Vector3(x, y, 0f));
        spot.walkToBeforeInteracting = false;
        return spot;
    }

    [Fact]
    public void EachHotspotTypeAnswersATap()
    {
        MoveToPointInteraction rug = null, rug2 = null;
        DetectClickInteraction clock = null;
        SwapViewInteraction window = null;
        SpeakInteraction parrot = null;
        GiveTakeItemInteraction shelf = null;
        Play(() =>
        {
            rug = Spot<MoveToPointInteraction>("Rug", 4f, 2f);
            // The walk target is the rug's position plus this offset: (4, 2) + (0, -1) = (4, 1),
            // the point checked after the tap.
            rug.pointToWalkToOffset = new Vector2(0f, -1f);
            rug.disableOnReachedDestination = true;
            rug2 = Spot<MoveToPointInteraction>("Rug2", 6f, 2f);
            // rug2 starts with its collider off and is enabled when rug's walk ends, while rug
            // switches itself off on arrival.
            rug2.clickable = false;
            rug.walkInteractionToActivate = rug2;
            clock = Spot<DetectClickInteraction>("Clock", -4f, 3f);
            clock.firstInteractionDialogue = Scenes.Lines("PaintingLook");
            clock.subsequentInteractionDialogue = Scenes.Lines("PaintingLookAgain");
            window = Spot<SwapViewInteraction>("Window", -6f, 3f);
            window.firstInteractionDialogue = Scenes.Lines("KeyPickUp");
            window.subsequentInteractionDialogue = Scenes.Lines("KeyInspect");
            parrot = Spot<SpeakInteraction>("Parrot", -2f, 3f);
            parrot.dialogue = Scenes.Lines("WifeHello");
            shelf = Spot<GiveTakeItemInteraction>("Shelf", 0f, 3f);
            return null;
        });
        Assert.False(rug2.GetComponent<Collider2D>().enabled);
        TapOn(rug);
        // Input is blocked during the walk and given back once Bertram has arrived.
        Assert.True(TouchManager.instance.InputDisabled);
        Engine.Seconds(2f);
        Assert.True(Vector2.Distance(new Vector2(4f, 1f), bertram.transform.GetPosition2D()) < 0.01f);
        Assert.False(TouchManager.instance.InputDisabled);
        Assert.True(rug2.GetComponent<Collider2D>().enabled);
        Assert.False(rug.GetComponent<Collider2D>().enabled);

        var lines = new List<string>();
        // The clock and the window are each tapped twice to get their first and then their later
        // line; the parrot has a single line.
        foreach (Interaction spot in new Interaction[] { clock, clock, window, window, parrot })
        {
            TapOn(spot);
            Engine.Frame();
            lines.Add(Subtitle.text);
            Engine.Seconds(2.5f);
        }
        Assert.Equal(new[] { "A portrait of my wife. She never liked it.", "Still her.", "A key! I'll take that.", "A small brass key.", "You're home early, Bertram." }, lines);

        bool done = false;
        shelf.onDoneEvent += () => done = true;
        // The shelf has no item set, yet a tap still raises onDoneEvent and marks it activated.
        TapOn(shelf);
        Assert.True(done && shelf.hasActivated);
    }

    [Fact]
    public void TheRightItemIsUsedUpAWrongOneGetsOneReplyAndADoorLeadsOnWithAnyItem()
    {
        UseItemInteraction lockSpot = null;
        EnterOtherSceneInteraction door = null;
        Play(() =>
        {
            lockSpot = Spot<UseItemInteraction>("Lock", 4f, 2f);
            lockSpot.correctItemKey = "Key";
            lockSpot.correctItemDialogue = Scenes.Lines("KeyInspect");
            door = Scenes.Door("Exit", new Vector3(-6f, 0f, 0f), "Hall", Vector2.zero, Vector2.zero);
            return null;
        });
        InventoryManager.instance.AddItemByName("Coin");
        InventoryManager.instance.AddItemByName("Key");
        Engine.Seconds(2f);
        // Coin is the wrong item for the lock, so the Coin's own default use line plays once and
        // the lock stays unused.
        InventoryManager.instance.SelectItem("Coin");
        TapOn(lockSpot);
        Engine.Seconds(1f);
        Assert.Equal("Still her.", Subtitle.text);
        Assert.Equal(1, said);
        Assert.False(lockSpot.hasActivated);

        Engine.Seconds(2f);
        // The correct Key plays the lock's line, activates it and is taken out of every inventory.
        InventoryManager.instance.SelectItem("Key");
        TapOn(lockSpot);
        Engine.Frame();
        Assert.Equal("A small brass key.", Subtitle.text);
        Assert.True(lockSpot.hasActivated);
        Assert.False(InventoryManager.instance.IsItemOwnedByAnyone("Key"));

        Engine.Seconds(3f);
        // A door accepts any selected item and records the scene and door it was left from.
        InventoryManager.instance.SelectItem("Coin");
        TapOn(door);
        Engine.Frames(2);
        Assert.Equal("Hall", Application.loadedLevelName);
        Assert.Equal("Stage", CameFromSceneMessage.GetMessage().sceneName);
        Assert.Equal("Exit", CameFromSceneMessage.GetMessage().previousDoorName);
    }

    [Fact]
    public void AWrongItemWhereBertramStandsGetsOneReplyOrConversationAndOneWithoutLinesIsPutAway()
    {
        SpeakInteraction parrot = null, cat = null;
        ModularInteraction box = null;
        int talks = 0;
        Play(() =>
        {
            parrot = Spot<SpeakInteraction>("Parrot", 0f, 2f);
            cat = Spot<SpeakInteraction>("Cat", 0f, -2f);
            // The offset is minus each hotspot's position, so both walk targets are the origin:
            // (0, 2) + (0, -2) = (0, 0) for the parrot.
            foreach (var spot in new[] { parrot, cat }) { spot.walkToBeforeWrongItemResponse = true; spot.pointToWalkToOffset = -spot.transform.GetPosition2D(); }
            // The cat maps Coin to a conversation. The parrot has no mapping, so Coin's default
            // line plays there, and each answer happens once.
            cat.wrongItemConversationMappings.Add(new Interaction.Mapping { itemName = "Coin", conversation = Scenes.Conversation(Scenes.Line("Gavin", 0f, "WifeHello")) });
            box = Spot<ModularInteraction>("Box", 4f, 2f);
            return null;
        });
        // Pebble has neither a default line nor a mapping, and using it on the box just deselects
        // it.
        InventoryManager.instance.databases[0].items.Add(new InventoryItem { nameLocalisationKey = "Pebble" });
        ConversationTimelineManager.instance.onRunConversationStarted += () => talks++;
        InventoryManager.instance.AddItemByName("Coin", false);
        InventoryManager.instance.AddItemByName("Pebble", false);
        InventoryManager.instance.SelectItem("Coin");
        TapOn(parrot);
        Engine.Seconds(3f);
        Assert.Equal(1, said);
        InventoryManager.instance.SelectItem("Coin");
        TapOn(cat);
        Engine.Seconds(3f);
        Assert.Equal(1, talks);

        InventoryManager.instance.SelectItem("Pebble");
        TapOn(box);
        Assert.Null(InventoryManager.instance.selectedItem);
    }

    [Fact]
    public void HotspotsThatCarryingOrAPuzzleSwitchedOffStayOffAfterAReload()
    {
        ModularInteraction shelf = null, lamp = null;
        Play(() =>
        {
            shelf = Spot<ModularInteraction>("Shelf", 4f, 2f);
            lamp = Spot<ModularInteraction>("Lamp", 6f, 2f);
            return null;
        });
        // Switching the colliders off through carry and puzzle state must outlast a reload. The
        // objects are found by name because the reload replaces them.
        shelf.SetCarry(false);
        lamp.SetPuzzle(false);
        Reload();
        Assert.False(GameObject.Find("Shelf").GetComponent<Collider2D>().enabled);
        Assert.False(GameObject.Find("Lamp").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void SelectingGavinPassesControlToHimAndUsingOrDroppingHimGivesItBack()
    {
        ModularInteraction button = null;
        bool pressed = false;
        Play(() =>
        {
            var select = Add<BoxCollider2D>("GavinSpot", gavin.transform).gameObject.AddComponent<SelectGavinInteraction>();
            select.serialisationGuid = "GavinSpot";
            var container = gavin.gameObject.AddComponent<CharacterDialogueContainer>();
            // SelectResponses plays when Gavin is selected, and DenyResponses when he is dropped.
            container.categories.Add(new CharacterDialogueContainer.DialogueCategory { name = "SelectResponses", dialogues = { Scenes.Lines("WifeHello") } });
            container.categories.Add(new CharacterDialogueContainer.DialogueCategory { name = "DenyResponses", dialogues = { Scenes.Lines("WifeKiss") } });
            select.dialogueContainer = container;
            button = Spot<ModularInteraction>("Button", 4f, 2f);
            button.correctItemName = "Gavin";
            // The chain waits for Gavin to be deselected and then counts it.
            return new StoryEvent[] { E<DeselectGavinConditionStoryEvent>(e => { }), E<UpdateCounterStoryEvent>(e => e.counterName = "Deselected") };
        });
        button.onRightItemUsed += () => pressed = true;
        TapOn(gavin);
        Engine.Frame();
        Assert.True(InventoryManager.instance.IsItemSelected("Gavin"));
        Assert.Equal("You're home early, Bertram.", Subtitle.text);
        Engine.Seconds(2.5f);
        // Dropping Gavin plays the deny line and releases the chain gate, so the counter reads 1.
        InventoryManager.instance.DeselectItem();
        Engine.Frame();
        Assert.Equal("Come here, you old fool.", Subtitle.text);
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Deselected"));
        Engine.Seconds(2.5f);

        TapOn(gavin);
        Engine.Seconds(2.5f);
        // Using Gavin on a button that wants him fires onRightItemUsed and clears the selection
        // without playing the deny line.
        TapOn(button);
        Assert.True(pressed);
        Assert.Null(InventoryManager.instance.selectedItem);
        Engine.Frame();
        Assert.NotEqual("Come here, you old fool.", Subtitle.text);
    }

    [Fact]
    public void ModularHotspotsRunWhenTheirConditionsHoldAndGiveTheirResults()
    {
        ModularInteraction box = null, lid = null, knob = null;
        Play(() =>
        {
            box = Spot<ModularInteraction>("Box", 4f, 2f);
            // The box needs the Allowed token and gives Key as its result, and the lid needs the
            // box to have run. Each failing condition plays PaintingLookAgain.
            var token = box.gameObject.AddComponent<HasTokenCondition>();
            token.token = "Allowed";
            token.dialogueOnFailure = Scenes.Lines("PaintingLookAgain");
            box.gameObject.AddComponent<GiveItemInteractionresult>().itemKey = "Key";
            lid = Spot<ModularInteraction>("Lid", 6f, 2f);
            var other = lid.gameObject.AddComponent<OtherInteractionHasRunCondition>();
            other.otherInteraction = box;
            other.dialogueOnFailure = Scenes.Lines("PaintingLookAgain");
            knob = Spot<ModularInteraction>("Knob", 2f, 3f);
            // With a click condition the knob needs two taps, and the first leaves it unactivated.
            knob.gameObject.AddComponent<UseClickInteractionCondition>();
            // Conditions are assigned from the components only after all of them have been added.
            box.conditions = box.GetComponents<InteractionCondition>();
            lid.conditions = lid.GetComponents<InteractionCondition>();
            knob.conditions = knob.GetComponents<InteractionCondition>();
            return null;
        });
        // Before the token both taps fail with the same line, and no Key is given.
        TapOn(lid);
        Engine.Frame();
        Assert.Equal("Still her.", Subtitle.text);
        Engine.Seconds(2.5f);
        TapOn(box);
        Engine.Frame();
        Assert.Equal("Still her.", Subtitle.text);
        Engine.Seconds(2.5f);
        Assert.False(box.hasActivated || lid.hasActivated);
        Assert.False(InventoryManager.instance.IsItemOwnedByAnyone("Key"));

        // Once the token is held the box runs and gives Key to Bertram, and the lid, now meeting
        // its condition, runs too.
        TokenManager.instance.AddToken("Allowed");
        TapOn(box);
        Engine.Seconds(2f);
        TapOn(lid);
        Assert.True(box.hasActivated && lid.hasActivated);
        Assert.True(InventoryManager.instance.IsItemOwnedByCharacter("Key", "Bertram"));

        TapOn(knob);
        Assert.False(knob.hasActivated);
        TapOn(knob);
        Assert.True(knob.hasActivated);
    }

    [Fact]
    public void ClickAndWrongItemListenersRunDialoguesConversationsAndTheStory()
    {
        ModularInteraction talker = null, chat = null, next = null;
        Play(() =>
        {
            talker = Spot<ModularInteraction>("Talker", 4f, 2f);
            talker.gameObject.AddComponent<OnClickRunDialogue>().dialogue = Scenes.Lines("KeyInspect");
            var wrongLine = talker.gameObject.AddComponent<OnWrongItemRunDialogue>();
            // Coin on the talker plays WifeKiss and removes Coin from the inventory.
            wrongLine.mappings = new List<OnWrongItemRunDialogue.Mapping> { new OnWrongItemRunDialogue.Mapping { itemName = "Coin", dialogue = Scenes.Lines("WifeKiss") } };
            wrongLine.removeItemFromInventory = true;
            chat = Spot<ModularInteraction>("Chat", 6f, 2f);
            chat.gameObject.AddComponent<OnClickRunConversation>().conversation = Scenes.Conversation(Scenes.Line("Gavin", 0f, "WifeHello"));
            var wrongTalk = chat.gameObject.AddComponent<OnWrongItemRunConversation>();
            // Key on chat starts a conversation but removeItemFromInventory is left unset, so Key
            // is kept.
            wrongTalk.mappings = new List<OnWrongItemRunConversation.Mapping> { new OnWrongItemRunConversation.Mapping { itemName = "Key", conversation = Scenes.Conversation(Scenes.Line("Gavin", 0f, "BertramReply")) } };
            next = Spot<ModularInteraction>("Next", 2f, 3f);
            var click = next.gameObject.AddComponent<OnClickContinueStoryChain>();
            // The chain's first gate listens to next's click listener, and the second event counts
            // the click.
            return new StoryEvent[] { E<OnModularClickConditionStoryEvent>(e => e.clickListener = click), E<UpdateCounterStoryEvent>(e => e.counterName = "Clicked") };
        });
        var lines = new List<string>();
        // One frame after the tap lets the subtitle update, and 2.5 s lets the line finish before
        // the next tap.
        Action<Component> tapAndRead = c => { TapOn(c); Engine.Frame(); lines.Add(Subtitle.text); Engine.Seconds(2.5f); };
        tapAndRead(talker);
        tapAndRead(chat);
        InventoryManager.instance.AddItemByName("Coin");
        InventoryManager.instance.SelectItem("Coin");
        tapAndRead(talker);
        InventoryManager.instance.AddItemByName("Key");
        Engine.Seconds(2f);
        InventoryManager.instance.SelectItem("Key");
        tapAndRead(chat);
        Assert.Equal(new[] { "A small brass key.", "You're home early, Bertram.", "Come here, you old fool.", "I missed you, dear." }, lines);
        Assert.False(InventoryManager.instance.IsItemOwnedByAnyone("Coin"));
        Assert.True(InventoryManager.instance.IsItemOwnedByAnyone("Key"));

        TapOn(next);
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Clicked"));
    }

    [Fact]
    public void WalkingIntoAndOutOfAProximityTriggerOpensItsGates()
    {
        Play(() =>
        {
            // The zone's 2 by 2 box at (4, 0) spans x 3 to 5 and y -1 to 1. A stop at (2.5, 0) is
            // outside, (4, 0) is inside and (4, -3) is outside again.
            var zone = Add<ProximityTrigger>("Zone");
            zone.transform.position = new Vector3(4f, 0f, 0f);
            zone.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
            zone.tagToTriggerOn = new[] { "Bertram" };
            zone.ActiveState = true;
            // Three gates in order, each followed by its own counter: entering, being inside and
            // leaving.
            return new StoryEvent[]
            {
                E<ProximityConditionStoryEvent>(e => e.proximityInteraction = zone), E<UpdateCounterStoryEvent>(e => e.counterName = "Entered"),
                E<WhileInsideProximityStoryEvent>(e => e.proximityInteraction = zone), E<UpdateCounterStoryEvent>(e => e.counterName = "Inside"),
                E<ExitProximityConditionStoryEvent>(e => e.proximityInteraction = zone), E<UpdateCounterStoryEvent>(e => e.counterName = "Left"),
            };
        });
        var counters = CounterManager.instance;
        bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(2.5f, 0f), true));
        Engine.Seconds(1f);
        Assert.Equal(0, counters.GetCounterAmount("Entered"));
        bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(4f, 0f), true));
        Engine.Seconds(1f);
        Assert.Equal(1, counters.GetCounterAmount("Entered"));
        Assert.Equal(1, counters.GetCounterAmount("Inside"));
        Assert.Equal(0, counters.GetCounterAmount("Left"));
        bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(4f, -3f), true));
        Engine.Seconds(1f);
        Assert.Equal(1, counters.GetCounterAmount("Left"));
    }

    [Fact]
    public void HighlightsShowWhatCanBeTappedAndTheStoryChangesIt()
    {
        ModularInteraction a = null, b = null, hidden = null, plain = null;
        Trigger trigger = null;
        Play(() =>
        {
            a = Spot<ModularInteraction>("A", 4f, 2f);
            b = Spot<ModularInteraction>("B", 6f, 2f);
            hidden = Spot<ModularInteraction>("Hidden", 2f, 3f);
            hidden.clickable = false;
            plain = Spot<ModularInteraction>("Plain", -6f, 3f);
            plain.hideModularInteractionHighlight = true;
            trigger = Add<Trigger>("DoorTrigger");
            trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            trigger.transform.position = new Vector3(-4f, 0f, 0f);
            return new StoryEvent[]
            {
                E<AllInteractionsHighlightedStoryEvent>(e => { }),
                E<HighlightSomeInteractionsStoryEvent>(e => { e.interactionsToHighlight = new Interaction[] { b }; e.highlightTime = 1f; }),
                E<InteractionClickStateStoryEvent>(e => { e.interaction = a; e.clickable = false; }),
                E<JalviVo.DeactivateDoorEvent>(e => { e.trigger = trigger; e.interaction = b; }),
                Hold("Never"),
            };
        });
        // Reads the sprite of the highlight object named after the hotspot with Highlight
        // appended.
        Func<Interaction, bool> lit = i => GameObject.Find(i.name + "Highlight").GetComponentInChildren<SpriteRenderer>().enabled;
        // A tap on empty space at (0, 4.5) lets the first event show every highlight. hidden is
        // not clickable, and plain hides its own, which has no object at all.
        Tap(new Vector2(0f, 4.5f));
        Engine.Seconds(0.2f);
        Assert.True(lit(a) && lit(b) && !lit(hidden));
        Assert.Null(GameObject.Find("PlainHighlight"));
        // The chain then highlights only b for one second with input blocked. After that, a is
        // made unclickable and the door event switches off b's collider, leaving the chain at the
        // Never gate, index 4.
        Assert.Equal(1, chain.currentIndex);
        Assert.True(TouchManager.instance.InputDisabled);
        Engine.Seconds(1.5f);
        Assert.False(lit(b));
        Assert.False(TouchManager.instance.InputDisabled);
        Assert.Equal(4, chain.currentIndex);
        Assert.False(a.GetComponent<Collider2D>().enabled || b.GetComponent<Collider2D>().enabled);
        bool ran = false;
        plain.onDoneEvent += () => ran = true;
        // plain still answers a tap even though it shows no highlight.
        TapOn(plain);
        Engine.Seconds(0.5f);
        Assert.True(ran);

        // Walking Bertram into the door trigger destroys it, which Unity's overloaded == null
        // detects.
        bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(-4f, 0f), true));
        Engine.Seconds(2f);
        Assert.True(trigger == null);
    }

    [Fact]
    public void StoryGatesWaitOnHotspotsAndTheStorySwitchesInput()
    {
        ModularInteraction a = null, b = null, c = null;
        UseItemInteraction slot = null, socket = null;
        Play(() =>
        {
            a = Spot<ModularInteraction>("A", 4f, 2f);
            b = Spot<ModularInteraction>("B", 6f, 2f);
            c = Spot<ModularInteraction>("C", 6f, -2f);
            slot = Spot<UseItemInteraction>("Slot", 2f, 3f);
            socket = Spot<UseItemInteraction>("Socket", -2f, 3f);
            // Indices: 0 waits for a, 1 for b or c, 2 turns input off, 3 waits for InputBack, 4
            // turns input on, 5 waits for Coin on slot, 6 for Key on slot or socket, and 7 holds.
            return new StoryEvent[]
            {
                E<InteractionConditionStoryEvent>(e => e.interaction = a),
                E<EitherInteractionsHasRunConditionStoryEvent>(e => e.interactions = new Interaction[] { b, c }),
                E<ChangeInputStateStoryEvent>(e => e.state = false),
                Hold("InputBack"),
                E<ChangeInputStateStoryEvent>(e => e.state = true),
                E<UseItemStoryEvent>(e => { e.interaction = slot; e.itemName = new[] { "Coin" }; }),
                E<UseMultipleItemStoryEvent>(e => { e.character = bertram; e.interactions = new Interaction[] { slot, socket }; e.itemName = new[] { "Key" }; }),
                Hold("Never"),
            };
        });
        TapOn(a);
        Assert.Equal(1, chain.currentIndex);
        // Tapping b meets index 1, and the input switch runs straight through to the token gate at
        // 3.
        TapOn(b);
        Assert.Equal(3, chain.currentIndex);
        Assert.False(TouchManager.instance.inputEnabled);
        TokenManager.instance.AddToken("InputBack");
        // After the token, input comes back and the chain stops at 5, the Coin gate.
        Engine.Frames(2);
        Assert.True(TouchManager.instance.inputEnabled);
        Assert.Equal(5, chain.currentIndex);

        InventoryManager.instance.SelectItem("Coin");
        TapOn(slot);
        Engine.Seconds(0.2f);
        Assert.Equal(6, chain.currentIndex);
        InventoryManager.instance.SelectItem("Key");
        // Key on socket meets index 6 because socket is one of its listed interactions.
        TapOn(socket);
        Engine.Frames(2);
        Assert.Equal(7, chain.currentIndex);
    }

    [Fact]
    public void APopupPuzzleOpensFromTheStoryExitsAndIsSolvedAndAnInspectPopupStepsThroughItsSlides()
    {
        PopupPuzzle safe = null;
        ModularInteraction lamp = null;
        InspectInteraction drawer = null;
        InspectPopup popup = null;
        Sprite letter = Scenes.Art("Letter"), photo = Scenes.Art("Photo");
        Play(() =>
        {
            lamp = Spot<ModularInteraction>("Lamp", 4f, 2f);
            // The safe sits at z -10 with a square exit around the origin, so Tap(Vector2.zero)
            // lands on the exit.
            safe = Add<PopupPuzzle>("Safe");
            safe.transform.position = new Vector3(0f, 0f, -10f);
            var exit = Add<PolygonCollider2D>("Exit", safe.transform);
            exit.points = new[] { new Vector2(-1f, -1f), new Vector2(1f, -1f), new Vector2(1f, 1f), new Vector2(-1f, 1f) };
            safe.exitCollider = exit.gameObject.AddComponent<PopupPuzzleExitButton>();
            safe.exitCollider.exitCollider = exit;
            safe.exitCollider.popupPuzzle = safe;

            popup = Add<BoxCollider2D>("DrawerPopup").gameObject.AddComponent<InspectPopup>();
            popup.serialisationGuid = "DrawerPopup";
            popup.transform.position = new Vector3(0f, 0f, -10f);
            popup.GetComponent<BoxCollider2D>().size = new Vector2(10f, 10f);
            // Two slides, each with a sprite and a line. Sound components play on opening and on
            // each next slide.
            popup.objects.Add(new InspectPopup.InspectObject { sprite = letter, dialogue = Scenes.Lines("PaintingLook") });
            popup.objects.Add(new InspectPopup.InspectObject { sprite = photo, dialogue = Scenes.Lines("PaintingLookAgain") });
            popup.gameObject.AddComponent<InspectActivatePlaySound>().source = Sound("Open", popup.transform);
            popup.gameObject.AddComponent<InspectNextSlidePlaySound>().source = Sound("Turn", popup.transform);
            drawer = Spot<InspectInteraction>("Drawer", -4f, 2f);
            drawer.inspectPopup = popup;
            return new StoryEvent[]
            {
                Hold("Open"),
                E<SetPopupPuzzleStoryEvent>(e => e.puzzle = safe),
                E<SolvedPopUpPuzzleConditionStoryEvent>(e => e.puzzle = safe),
                E<UpdateCounterStoryEvent>(e => e.counterName = "Solved"),
            };
        });
        // The safe stays inactive until its token is held. While it is open the lamp's collider is
        // off, and tapping the exit closes it and turns the lamp back on.
        Assert.False(safe.gameObject.activeSelf);
        TokenManager.instance.AddToken("Open");
        Engine.Frames(2);
        Assert.True(safe.gameObject.activeSelf && safe.visible);
        Assert.False(lamp.GetComponent<Collider2D>().enabled);
        Tap(Vector2.zero);
        Engine.Frame();
        Assert.False(safe.gameObject.activeSelf);
        Assert.True(lamp.GetComponent<Collider2D>().enabled);
        // Showing the safe again and completing it releases the solved gate, so the counter reads
        // 1.
        safe.visible = true;
        safe.setPuzzleVisibility();
        safe.puzzleComplete();
        Engine.Frames(2);
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Solved"));

        // The drawer opens its popup on the letter, plays Open and says the first line. A tap
        // after the line moves to the photo and plays Turn.
        TapOn(drawer);
        Engine.Frame();
        var shown = popup.GetComponent<SpriteRenderer>();
        Assert.True(shown.enabled);
        Assert.Same(letter, shown.sprite);
        Assert.True(popup.transform.Find("Open").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("A portrait of my wife. She never liked it.", Subtitle.text);
        Engine.Seconds(2.5f);
        Tap(Vector2.zero);
        Assert.Same(photo, shown.sprite);
        Assert.True(popup.transform.Find("Turn").GetComponent<AudioSource>().isPlaying);

        // After a reload the popup is still open on the photo. A tap after its line closes it and
        // marks the drawer activated.
        Reload();
        popup = GameObject.Find("DrawerPopup").GetComponent<InspectPopup>();
        drawer = GameObject.Find("Drawer").GetComponent<InspectInteraction>();
        shown = popup.GetComponent<SpriteRenderer>();
        Assert.True(shown.enabled);
        Assert.Same(photo, shown.sprite);
        Engine.Seconds(2.5f);
        Tap(Vector2.zero);
        Assert.False(shown.enabled);
        Assert.True(drawer.hasActivated);
    }

    [Fact]
    public void APrefabPopupShowsAndClosesAndAHintFadesAndIsRemembered()
    {
        PrefabPopup map = null;
        Hint hint = null;
        Play(() =>
        {
            var page = new GameObject("Page", typeof(SpriteRenderer));
            map = Add<BoxCollider2D>("Map").gameObject.AddComponent<PrefabPopup>();
            map.transform.position = new Vector3(0f, 0f, -10f);
            map.objects.Add(new PrefabPopup.InspectObject { inspectObject = page, dialogue = Scenes.Lines("KeyInspect") });
            hint = Add<Hint>("Hint");
            hint.serialisationGuid = "Hint";
            hint.hintPrefabMouse = new GameObject("HintWidget", typeof(UIWidget)).GetComponent<UIWidget>();
            // Registers the widget object under this resource path before the hint is used.
            Resources.Add("Prefabs/HintWidget", hint.hintPrefabMouse.gameObject);
            // Fade in goes from 0 to 1 over 0.5 s and fade out from 1 to 0 over 1 s, so 1.2 s
            // after Deactivate the widget is at 0.
            hint.fadeCurveIn = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
            hint.fadeCurveOut = AnimationCurve.Linear(0f, 1f, 1f, 0f);
            return new StoryEvent[] { E<HintStoryEvent>(e => e.hint = hint), Hold("Never") };
        });
        // The camera is moved to x 3, and the activated popup places its page at the camera's 2D
        // position, (3, 0).
        Camera.main.transform.position = new Vector3(3f, 0f, -10f);
        map.Activate();
        Engine.Frame();
        var page = map.sceneObjects[0];
        Assert.True(page.activeSelf);
        Assert.Equal(new Vector2(3f, 0f), page.transform.GetPosition2D());
        Assert.Equal("A small brass key.", Subtitle.text);
        Engine.Seconds(2.5f);
        // Tapping the map after the line hides the page.
        TapOn(map);
        Assert.False(page.activeSelf);

        var widget = GameObject.Find("UI Root/HintWidget").GetComponent<UIWidget>();
        Assert.True(hint.Activated);
        Assert.Equal(1f, widget.alpha);
        // The hint stays activated across a reload, and its widget is back at full alpha a second
        // later.
        Reload();
        hint = GameObject.Find("Hint").GetComponent<Hint>();
        Assert.True(hint.Activated);
        Engine.Seconds(1f);
        widget = GameObject.Find("UI Root/HintWidget").GetComponent<UIWidget>();
        Assert.Equal(1f, widget.alpha);
        hint.Deactivate();
        Engine.Seconds(1.2f);
        Assert.Equal(0f, widget.alpha);
        Assert.False(hint.Activated);
    }
}

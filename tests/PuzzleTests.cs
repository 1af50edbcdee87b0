/*
 * Builds each puzzle from components inside a staged level, drives it with simulated taps and
 * drags, and checks its state, tokens, counters, subtitles and what Reload restores. The helpers
 * make the shared pieces: a popup with a triangular exit button, a child component at a local
 * offset, and a sprite whose state handler is saved under its name. Story events given to Stage
 * stop at Hold steps until the test adds the named token. Each test therefore interleaves token
 * additions with frame steps and asserts what the chain and the puzzle did in between.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The puzzles and minigames: the safe, the switchboard, the poster words, the prison light shaft and the potions.</summary>
public class PuzzleTests : StageTest
{
    /// <summary>
    /// Puzzle pieces live in the level, so they are projected through the main camera.
    /// </summary>
    static Vector3 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    /// <summary>A popup puzzle shown over the level, with its exit button in the corner.</summary>
    static PopupPuzzle Popup(string name)
    {
        var popup = Add<PopupPuzzle>(name);
        popup.visible = true;
        // The popup sits at z -5, and its exit is a triangle one unit across at local (6, 3).
        popup.transform.position = new Vector3(0f, 0f, -5f);
        var exit = Add<PolygonCollider2D>("Exit", popup.transform);
        exit.transform.localPosition = new Vector3(6f, 3f, 0f);
        exit.points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0f, 0.5f) };
        // The exit button and the popup reference each other. The tests read
        // exitCollider.exitCollider to see whether leaving is currently allowed.
        popup.exitCollider = exit.gameObject.AddComponent<PopupPuzzleExitButton>();
        popup.exitCollider.exitCollider = exit;
        popup.exitCollider.popupPuzzle = popup;
        return popup;
    }

    static T Part<T>(string name, Component parent, float x, float y) where T : Component
    {
        var part = Add<T>(name, parent.transform);
        part.transform.localPosition = new Vector3(x, y, 0f);
        return part;
    }

    static SpriteStateHandler Shown(string name, Component parent)
    {
        var handler = Part<SpriteRenderer>(name, parent, 0f, 0f).gameObject.AddComponent<SpriteStateHandler>();
        // Each handler is saved under its own name, so names must differ within one level.
        handler.serialisationGuid = name;
        return handler;
    }

    [Fact]
    public void TheSafeWheelsWrapOnTheirLabelsAndTheHandleOpensOnlyTheRightCombination()
    {
        PopupPuzzle popup = null;
        SafePuzzle safe = null;
        SafeButton up = null, down = null;
        SafeHandle handle = null;
        Stage(() =>
        {
            popup = Popup("Safe");
            safe = popup.gameObject.AddComponent<SafePuzzle>();
            // value1 is 9 and the wheel starts at 0. One tap up gives 1, which is wrong; two taps
            // down from 1 wrap past 0 to 9, the right value.
            safe.value1 = 9;
            up = Part<BoxCollider2D>("Up", popup, -3f, 1f).gameObject.AddComponent<SafeButton>();
            down = Part<BoxCollider2D>("Down", popup, -3f, -1f).gameObject.AddComponent<SafeButton>();
            foreach (var button in new[] { up, down })
            {
                button.gameObject.AddComponent<Animator>();
                button.text = button.gameObject.AddComponent<TextMesh>();
            }
            down.direction = SafeButton.Direction.down;
            handle = Part<BoxCollider2D>("Handle", popup, 3f, 0f).gameObject.AddComponent<SafeHandle>();
            handle.handleAnimator = handle.gameObject.AddComponent<Animator>();
            handle.safePuzzle = safe;
            handle.winAnimLength = handle.failAnimLength = 1f;
            return null;
        });
        TapOn(up);
        Assert.Equal("1", up.text.text);
        Assert.True(up.GetComponent<Animator>().GetBool("clickButton"));
        TapOn(handle);
        // A wrong combination sets the fail flag on the handle and leaves the popup incomplete.
        Engine.Seconds(1.5f);
        Assert.True(handle.handleAnimator.GetBool("failPuzzle"));
        Assert.False(popup.completed);

        TapOn(down);
        TapOn(down);
        Assert.Equal("9", down.text.text);
        TapOn(handle);
        // The win flag is set at once, but the popup is completed and hidden only after the
        // 1-second win animation.
        Assert.True(handle.handleAnimator.GetBool("winPuzzle"));
        Assert.False(popup.completed);
        Engine.Seconds(1.5f);
        Assert.True(popup.completed);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void IngredientsFollowTheirBurnersTheCatalystCompletesARecipeAndAnOverfullTableResets()
    {
        PotionManager table = null;
        Stage(() =>
        {
            table = Add<PotionManager>("PotionTable");
            table.serialisationGuid = "PotionTable";
            // The size limit is 3, and the one recipe needs hot red, cold green and the catalyst,
            // giving the SleepPotion token.
            table.maxPotionSize = 3;
            table.recipeList.Add(new PotionRecipe { potionToken = "SleepPotion", catalyst = true, ingredientList = new List<PotionIngredient>
                { new PotionIngredient(EPotionColour.Red, true, Color.red), new PotionIngredient(EPotionColour.Green, false, Color.green) } });
            // The red burner must start off; ToggleBunsen turns it on, so the red added next is
            // hot and the green is not.
            return new StoryEvent[]
            {
                E<PotionBurnerCondition>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Red; e.checkTrue = false; }),
                E<ToggleBunsen>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Red; }),
                E<PotionBurnerCondition>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Red; e.checkTrue = true; }),
                E<AddPotionIngredient>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Red; }),
                E<AddPotionIngredient>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Green; }),
                Hold("Catalyst"),
                E<ToggleCatalyst>(e => e.mainPotionManager = table),
                E<PotionCatalystCondition>(e => { e.mainPotionManager = table; e.checkTrue = true; }),
                Hold("Overfill"),
                E<AddPotionIngredient>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Yellow; }),
                E<AddPotionIngredient>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Yellow; }),
                Hold("Third"),
                E<AddPotionIngredient>(e => { e.mainPotionManager = table; e.potionColour = EPotionColour.Yellow; }),
                Hold("Never"),
            };
        });
        Engine.Frames(3);
        Assert.True(table.RedBurner);
        Assert.Equal(1, table.ingredientCurrent.Single(i => i.potionColour == EPotionColour.Red && i.hot).amount);
        Assert.Equal(1, table.ingredientCurrent.Single(i => i.potionColour == EPotionColour.Green && !i.hot).amount);
        Assert.False(TokenManager.instance.HasToken("SleepPotion"));

        // The catalyst completes the matching recipe: its token is added and the table is emptied.
        TokenManager.instance.AddToken("Catalyst");
        Engine.Frames(3);
        Assert.True(TokenManager.instance.HasToken("SleepPotion"));
        Assert.Equal(0, table.ingredientCurrent.Sum(i => i.amount));

        // Two yellows fit under the limit of 3. The third brings the total to 3, and the table
        // resets to 0.
        TokenManager.instance.AddToken("Overfill");
        Engine.Frames(3);
        Assert.Equal(2, table.ingredientCurrent.Sum(i => i.amount));
        TokenManager.instance.AddToken("Third");
        Engine.Frames(3);
        Assert.Equal(0, table.ingredientCurrent.Sum(i => i.amount));
    }

    [Fact]
    public void AimingTheMirrorAtATargetBetweenStartAndStopAdvancesItsStoryAndTheTargetStaysUsed()
    {
        PrisonLightShaftGame game = null;
        Stage(() =>
        {
            game = Add<PrisonLightShaftGame>("LightShaft");
            game.serialisationGuid = "LightShaft";
            game.dirtyMirrorSprite = Shown("Mirror", game);
            game.lightShaftSprite = Shown("Shaft", game);
            game.uiExitButtonSprite = Scenes.UI<UI2DSprite>("ExitGame", GameObject.Find("UI Root"), 600f, -320f);
            game.uiExitButtonSprite.gameObject.AddComponent<BoxCollider>();
            // A single target, Window, at 90 degrees, whose story updates the Lit counter.
            // StopStory waits for Stop and then stops the game.
            game.infoArray = new[] { new LightShaftTargetInfo { angle = 90f, name = "Window",
                firstStoryToStart = Scenes.Story("WindowStory", Hold("Never"), E<UpdateCounterStoryEvent>(e => e.counterName = "Lit")) } };
            Scenes.Story("StopStory", Hold("Stop"), E<PrisonLightShaftGameStopStoryEvent>(e => e.game = game));
            return new StoryEvent[] { Hold("Aim"), E<PrisonLightShaftGameStartStoryEvent>(e => e.game = game), Hold("Never") };
        });
        // The pointer is put straight above the origin at (0, 3). Until Aim starts the game, two
        // seconds change nothing.
        Input.SetMouse(Screen(new Vector3(0f, 3f, 0f)), false);
        Engine.Seconds(2f);
        Assert.Equal(0, CounterManager.instance.GetCounterAmount("Lit"));

        TokenManager.instance.AddToken("Aim");
        Engine.Seconds(0.5f);
        Assert.True(game.enabled && game.lightShaftSprite.state);
        Assert.Equal(0, CounterManager.instance.GetCounterAmount("Lit"));
        // After about 1.5 seconds aimed at the target, Lit is 1 and the mirror's z rotation is
        // about 180, which is 90 plus the 90 checked below.
        Engine.Seconds(1f);
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Lit"));
        Assert.Equal(90f, game.dirtyMirrorSprite.transform.localRotation.eulerAngles.z - 90f, 1);

        // Stop disables the game and hides the shaft, while the main chain stays at index 2.
        TokenManager.instance.AddToken("Stop");
        Engine.Frames(3);
        Assert.False(game.enabled || game.lightShaftSprite.state);
        Assert.Equal(2, chain.currentIndex);

        Reload();
        game = Object.FindObjectOfType<PrisonLightShaftGame>();
        // After Reload the target cannot be selected again.
        Assert.False(game.infoArray[0].CanSelect);
    }

    /// <summary>Drags the word at one place to another as a player does: press, move, let go.</summary>
    static void Drag(Component from, Component to)
    {
        Input.SetMouse(Screen(from.transform.position), true);
        Engine.Frame();
        // A single move frame lies between press and release.
        Input.SetMouse(Screen(to.transform.position), true);
        Engine.Frame();
        Input.SetMouse(Screen(to.transform.position), false);
        Engine.Frames(2);
    }

    [Fact]
    public void PosterWordsSwapOnTheirSlotsTokensFollowTheRightPlaceHintsAreSpokenAndTheGameCompletes()
    {
        PosterGame game = null;
        PosterGameInteraction[] slots = null, shelf = null;
        Stage(() =>
        {
            game = Add<PosterGame>("Poster");
            game.serialisationGuid = "Poster";
            game.tokenOnGameComplete = "PosterDone";
            game.mrsDullsworthCharacter = gavin;
            game.gameIncompleteHintDialogue = Scenes.Lines("CupboardLocked");
            game.gameIncorrectHintDialogue = Scenes.Lines("CupboardOpen");
            // There are two slots above and two shelf spots below, at x -2 and 2. Word i starts on
            // shelf i and belongs in slot i.
            slots = new[] { -2f, 2f }.Select(x => Scenes.Hotspot<PosterGameInteraction>("Slot" + x, new Vector3(x, 2f, 0f))).ToArray();
            shelf = new[] { -2f, 2f }.Select(x => Scenes.Hotspot<PosterGameInteraction>("Shelf" + x, new Vector3(x, -2f, 0f))).ToArray();
            game.setupInteractionArray = slots;
            game.posterWordArray = new[] { 0, 1 }.Select(i =>
            {
                shelf[i].walkToBeforeInteracting = slots[i].walkToBeforeInteracting = slots[i].isDefaultPosition = false;
                var word = Add<PosterGameWord>("Word" + i, shelf[i].transform);
                word.posterGame = game;
                word.originalInteraction = shelf[i];
                word.correctSetupInteraction = slots[i];
                word.tokenName = "Word" + i;
                word.placedDialogue = Scenes.Lines("KeyPickUp");
                word.hintDialogue = Scenes.Lines(i == 0 ? "WifeHello" : "BertramReply");
                return word;
            }).ToArray();
            return null;
        });
        // Word0 on its own slot sets its token and speaks the placement line.
        Drag(shelf[0], slots[0]);
        Assert.True(TokenManager.instance.HasToken("Word0"));
        Assert.Equal("A key! I'll take that.", Subtitle.text);
        Engine.Seconds(3f);
        // Word1 dropped on slot 0 takes it and sends Word0 back to shelf 0, which removes the
        // Word0 token. Word0 dropped on slot 1 is in the wrong place and sets nothing.
        Drag(shelf[1], slots[0]);
        Assert.Equal("Word1", slots[0].CurrentGameWord.name);
        Assert.Same(shelf[0].transform, game.posterWordArray[0].transform.parent);
        Assert.False(TokenManager.instance.HasToken("Word0"));
        Drag(shelf[0], slots[1]);
        Assert.False(TokenManager.instance.HasToken("Word0"));

        // ViewingPosters starts the hints, and the test waits for two hint lines in turn.
        TokenManager.instance.AddToken("ViewingPosters");
        Until(() => Subtitle.text == "I missed you, dear.");
        Until(() => Subtitle.text == "Just coats in here.");
        Engine.Seconds(3f);

        Reload();
        game = Object.FindObjectOfType<PosterGame>();
        slots = game.setupInteractionArray;
        shelf = game.posterWordArray.Select(w => w.originalInteraction).ToArray();
        // After Reload, slot 1 still holds Word0. Dragging Word1 from slot 0 onto slot 1 puts it
        // in place and returns Word0 to shelf 0.
        Assert.Equal("Word0", slots[1].CurrentGameWord.name);
        Drag(slots[0], slots[1]);
        Assert.True(TokenManager.instance.HasToken("Word1"));
        Assert.Same(shelf[0].transform, game.posterWordArray[0].transform.parent);
        Assert.False(TokenManager.instance.HasToken("PosterDone"));
        // Word0 on slot 0 completes the poster: the completion token is set and the game disables
        // itself.
        Drag(shelf[0], slots[0]);
        Assert.True(TokenManager.instance.HasToken("PosterDone"));
        Assert.False(game.enabled);
    }

    /// <summary>A plug on its cable: the probe that finds slots sits above it, the Spine body animates it.</summary>
    static telegramCable Cable(PopupPuzzle popup, telegramCable.WireNumber wire, float x, BoxCollider2D reach)
    {
        // The probe sits half a unit above the plug and 0.3 back in z, so Plug aims the probe
        // rather than the cable. The Spine skeleton carries four half-second animations named for
        // plug states.
        var cable = Part<BoxCollider>(wire + "Cable", popup, x, -3f).gameObject.AddComponent<telegramCable>();
        cable.wireType = wire;
        cable.parent = popup.transform;
        cable.popUpPuzzle = popup;
        cable.maxBox = reach;
        var probe = Part<BoxCollider>("Probe", cable, 0f, 0.5f);
        probe.isTrigger = true;
        probe.transform.localPosition += new Vector3(0f, 0f, 0.3f);
        probe.gameObject.AddComponent<slotProbe>();
        var skeleton = ScriptableObject.CreateInstance<Spine.Unity.SkeletonDataAsset>();
        skeleton.skeletonData = new Spine.SkeletonData();
        foreach (var anim in new[] { "ready", "remove", "reset", "plugIn" })
            skeleton.skeletonData.animations.Add(new Spine.Animation(anim, 0.5f));
        Part<Spine.Unity.SkeletonAnimation>("Plug", cable, 0f, 0f).skeletonDataAsset = skeleton;
        cable.transform.Find("Plug").gameObject.AddComponent<SpineBodyAnimator>().serialisationGuid = wire + "Plug";
        return cable;
    }

    /// <summary>Drags a cable by its plug until its probe is over the point, and lets go.</summary>
    static void Plug(telegramCable cable, Vector3 to)
    {
        Input.SetMouse(Screen(cable.transform.position), true);
        Engine.Frame();
        // The target is half a unit below the point, so the probe lands on it, less the drag
        // offset taken on the press. For a slot at (-2, 1), the cable is dragged to (-2, 0.5).
        Vector3 at = Screen(to - new Vector3(0f, 0.5f, 0f)) - new Vector3(cable.dragOffset.x, cable.dragOffset.y, 0f);
        Input.SetMouse(at, true);
        Engine.Frames(3);
        Input.SetMouse(at, false);
        Engine.Frames(2);
    }

    static Conversation Call(string key) { return Scenes.Conversation(Scenes.Line("Bertram", 0f, key)); }

    [Fact]
    public void CablesPickTheCustomerTheCallRunsItsConversationAndTicksItsNameAndTheBoardIsSaved()
    {
        SwitchboardPuzzle board = null;
        PopupPuzzle popup = null;
        DetectClickInteraction phone = null;
        UpdateSwitchboardNames names = null;
        Stage(() =>
        {
            popup = Popup("Switchboard");
            board = popup.gameObject.AddComponent<SwitchboardPuzzle>();
            board.serialisationGuid = "Switchboard";
            board.PlugIn = Sound("PlugIn", popup);
            board.PlugOut = Sound("PlugOut", popup);
            board.nameCycler = Part<Animator>("NameWheel", popup, 0f, 3f);
            var ui = GameObject.Find("UI Root");
            board.currentName = Scenes.UI<UILabel>("Name", ui, -200f, 300f);
            board.currentSurname = Scenes.UI<UILabel>("Surname", ui, 0f, 300f);
            board.currentPrettyCoord = Scenes.UI<UILabel>("Coordinates", ui, 200f, 300f);
            board.currentTickSprite = Scenes.UI<UI2DSprite>("Tick", ui, 300f, 300f);
            board.completionSlots = new[] { new SwitchboardPuzzle.CompletionSlots(), new SwitchboardPuzzle.CompletionSlots() };
            board.blankConvo = Scenes.Conversation();
            board.CorrectCombo.Add(new SwitchboardPuzzle.ComboConvo { Coordinates = "AIBII", CustomerName = "Ada", CustomerSurname = "Hale",
                prettyCoordString = "A I - B II", convo = Call("WifeHello"), repeatConvo = Call("PaintingLookAgain"), completesPuzzle = true, partOfCycler = true });
            board.CorrectCombo.Add(new SwitchboardPuzzle.ComboConvo { Coordinates = "AIBI", CustomerName = "Bob", CustomerSurname = "Mole",
                convo = Call("CupboardOpen"), completesPuzzle = true, partOfCycler = true });
            board.slotTriggers = new[] { -2f, 0f, 2f }.Select((x, i) =>
            {
                var slot = Part<BoxCollider>("Slot" + i, popup, x, 1f).gameObject.AddComponent<slotTrigger>();
                slot.GetComponent<BoxCollider>().isTrigger = true;
                slot.column = i == 0 ? slotTrigger.Column.A : slotTrigger.Column.B;
                slot.row = i == 2 ? slotTrigger.Row.II : slotTrigger.Row.I;
                return slot;
            }).ToArray();
            // The reach box is 14 by 9, one unit back in z, and is given to both cables as maxBox.
            var reach = Part<BoxCollider2D>("Reach", popup, 0f, 0f);
            reach.transform.localPosition += Vector3.forward;
            reach.size = new Vector2(14f, 9f);
            board.BlueWire = Cable(popup, telegramCable.WireNumber.blue, -3f, reach);
            board.RedWire = Cable(popup, telegramCable.WireNumber.red, 3f, reach);
            phone = Scenes.Hotspot<DetectClickInteraction>("Phone", new Vector3(0f, -1f, -5f));
            phone.transform.SetParent(popup.transform);
            phone.walkToBeforeInteracting = false;
            phone.firstClickSpeech = phone.subsequentClickSpeech = DetectClickInteraction.SpeechType.Conversation;
            phone.firstInteractionConversation = phone.subsequentInteractionConversation = Scenes.Conversation();
            phone.gameObject.AddComponent<CallSwitchboardCustomer>().switchboardPuzzle = board;
            names = board.nameCycler.gameObject.AddComponent<UpdateSwitchboardNames>();
            names.switchboard = board;
            var cables = new[] { board.BlueWire, board.RedWire };
            // the replacement is made again whenever the level is loaded
            Scenes.Story("Replacements", Hold("Replace"), E<ReplaceTelegramPuzzleConvoStoryEvent>(e => { e.puzzle = board; e.replacements = new[]
                { new ReplaceTelegramPuzzleConvoStoryEvent.Replacement { Coordinates = "AIBI", conversation = Call("DrawerOpen") } }; }),
                E<OnStoryLoadedStoryEvent>(e => { }), E<RewindStoryChainStoryEvent>(e => { }));
            // Fuse, Free and Cycle each release one change to the board.
            return new StoryEvent[]
            {
                Hold("Fuse"),
                E<SetTelegramPuzzleStateStoryEvent>(e => e.puzzle = board),
                Hold("Free"),
                E<SetTelegramPuzzleStateStoryEvent>(e => { e.puzzle = board; e.affectors = SetTelegramPuzzleStateStoryEvent.Affectors.Cable; e.cables = cables; e.cableDragState = true; }),
                Hold("Cycle"),
                E<CycleTelegramCustomersStoryEvent>(e => { e.switchboard = board; e.sound = Sound("Wheel", board); }),
                Hold("Never"),
            };
        });
        Assert.Equal("Ada", board.currentName.text);
        Vector3 slotAI = board.slotTriggers[0].transform.position, slotBI = board.slotTriggers[1].transform.position;
        Plug(board.BlueWire, slotAI);
        Plug(board.RedWire, board.slotTriggers[2].transform.position);
        Assert.True(board.BlueWire.slotted && board.RedWire.slotted);
        Assert.False(popup.exitCollider.exitCollider.enabled);
        Tap(phone.transform.position);
        Engine.Frame();
        Assert.Equal("", Subtitle.text);

        // After Fuse, the call plays Ada's conversation and ticks her name. Once it ends the exit
        // is enabled, and calling again plays her repeat conversation.
        TokenManager.instance.AddToken("Fuse");
        Engine.Frames(2);
        Tap(phone.transform.position);
        Engine.Frame();
        Assert.Equal("You're home early, Bertram.", Subtitle.text);
        Assert.True(board.currentTickSprite.enabled);
        Engine.Seconds(3f);
        Assert.True(popup.exitCollider.exitCollider.enabled);
        Tap(phone.transform.position);
        Engine.Frame();
        Assert.Equal("Still her.", Subtitle.text);
        Engine.Seconds(3f);

        // After Free, a cable left away from every slot is not slotted, and the phone stays
        // silent.
        TokenManager.instance.AddToken("Free");
        Engine.Frames(2);
        Plug(board.BlueWire, new Vector3(-5f, -1f, 0f));
        Assert.False(board.BlueWire.slotted);
        Tap(phone.transform.position);
        Engine.Frame();
        Assert.Equal("", Subtitle.text);
        Plug(board.RedWire, new Vector3(5f, -1f, 0f));
        Plug(board.BlueWire, slotBI);
        Plug(board.RedWire, board.slotTriggers[2].transform.position);
        board.checkBothSlotted();
        Assert.True(board.CorrectCombo[0].completesPuzzle);

        // Cycle moves the wheel to Bob, whose name shows without a tick. Replace then swaps in his
        // new conversation.
        TokenManager.instance.AddToken("Cycle");
        Engine.Frames(2);
        names.updateSwitchboardtext();
        names.updateSwitchboardTick();
        Assert.Equal("Bob", board.currentName.text);
        Assert.False(board.currentTickSprite.enabled);
        TokenManager.instance.AddToken("Replace");
        Engine.Frames(2);

        Reload();
        board = Object.FindObjectOfType<SwitchboardPuzzle>();
        // After Reload the board stays enabled, Ada stays called and Bob is still current.
        Assert.True(board.Enabled && board.CorrectCombo[0].called);
        Assert.Equal("Bob", board.currentName.text);
        Assert.False(board.currentTickSprite.enabled);
        Plug(board.BlueWire, slotAI);
        Plug(board.RedWire, slotBI);
        // unlockSafe leaves the popup incomplete until Bob has been called. The call plays the
        // replacement conversation and ticks his name, and the next unlockSafe completes the
        // popup.
        board.unlockSafe();
        Assert.False(board.GetComponent<PopupPuzzle>().completed);
        Tap(GameObject.Find("Phone").transform.position);
        Engine.Frame();
        Assert.Equal("The drawer opens. A candle and some matches!", Subtitle.text);
        Assert.True(board.currentTickSprite.enabled);
        board.unlockSafe();
        Assert.True(board.GetComponent<PopupPuzzle>().completed);
    }
}

/*
 * Tests story chains: StoryEventManagers that step through a list of StoryEvent assets, hold at
 * condition events, and save their index so a reloaded level resumes where it stopped. Events are
 * ScriptableObject instances made once per test, outside any scene, so the same objects are reused
 * each time a level is rebuilt. Level and Room register a scene builder that runs on every load
 * and reassigns the chain field, so chain always refers to the most recently loaded scene's
 * manager. A chain's GUID is the scene name plus Story, which keeps the same key across reloads.
 * StoryEventsOnStageTests runs events that move, speak and pan on the StageTest stage.
 */
using System;
using JalviVo;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Story chains: events are assets (made once, kept across scene loads); each level builds its chain from them.</summary>
public class StoryChainTests
{
    /// <summary>
    /// Set by the scene builders, not by the tests, so after every load it refers to that scene's
    /// new chain rather than to the old one.
    /// </summary>
    StoryEventManager chain;

    public StoryChainTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Creates the event as a ScriptableObject and applies the optional setup to it. The object is
    /// not tied to a scene, so a scene load leaves it in place.
    /// </summary>
    static T Event<T>(Action<T> setup = null) where T : StoryEvent
    {
        var storyEvent = ScriptableObject.CreateInstance<T>();
        if (setup != null) setup(storyEvent);
        return storyEvent;
    }

    /// <summary>
    /// The GUID serves as the chain's serialisation key. Two chains built with the same GUID in
    /// different loads of a scene share their saved progress.
    /// </summary>
    static StoryEventManager Chain(string guid, params StoryEvent[] events)
    {
        var chain = new GameObject(guid).AddComponent<StoryEventManager>();
        chain.serialisationGuid = guid;
        chain.events.AddRange(events);
        return chain;
    }

    /// <summary>
    /// The builder runs on each load of the scene and builds a new chain from the same event
    /// objects.
    /// </summary>
    void Level(string scene, params StoryEvent[] events)
    {
        SceneManager.AddScene(scene, () =>
        {
            Scenes.Level();
            new GameObject("CharacterManager").AddComponent<CharacterManager>();
            chain = Chain(scene + "Story", events);
        });
    }

    /// <summary>
    /// Loads through LevelLoadManager, so the level being left is saved, as it would be when the
    /// player leaves it.
    /// </summary>
    static void Load(string scene)
    {
        LevelLoadManager.LoadLevel(scene);
        Engine.Frames(2);
    }

    static TokenManager Tokens { get { return TokenManager.instance; } }
    static CounterManager Counters { get { return CounterManager.instance; } }

    [Fact]
    public void AChainRunsInOrderHoldsAtGatesAndResumesWhereItWasSaved()
    {
        // The chain is a Key gate, a Steps counter, a Lamp gate, and a second Steps counter. Gates
        // hold the chain; counters pass straight through.
        Level("Bedroom",
            Event<HasTokenConditionStoryEvent>(e => e.token = "Key"),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Steps"),
            Event<HasTokenConditionStoryEvent>(e => e.token = "Lamp"),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Steps"));
        SceneManager.AddScene("Hall", Scenes.Level);
        Load("Bedroom");
        Assert.Equal(0, chain.currentIndex);

        // Adding Key opens gate 0. The counter at 1 runs at once and the chain stops at the Lamp
        // gate: index 2, Steps 1.
        Tokens.AddToken("Key");
        Engine.Frame();
        Assert.Equal(2, chain.currentIndex);
        Assert.Equal(1, Counters.GetCounterAmount("Steps"));

        // Leaving for Hall and coming back rebuilds the chain. It resumes at index 2 without
        // re-running the first counter, so Steps stays 1.
        Load("Hall");
        Load("Bedroom");
        Assert.Equal(2, chain.currentIndex);
        Assert.Equal(1, Counters.GetCounterAmount("Steps"));
        Assert.False(chain.finished);

        // Adding Lamp opens the last gate and the second counter runs, which makes Steps 2 and
        // finishes the chain.
        Tokens.AddToken("Lamp");
        Engine.Frame();
        Assert.True(chain.finished);
        Assert.Equal(2, Counters.GetCounterAmount("Steps"));
    }

    Character bertram;

    /// <summary>A level with the core managers, Bertram at (-2,0) and a chain that build returns.</summary>
    void Room(string scene, Func<StoryEvent[]> build)
    {
        Scenes.Register();
        SceneManager.AddScene(scene, () =>
        {
            Scenes.Level();
            Scenes.Core();
            bertram = Scenes.Character("Bertram", new Vector3(-2f, 0f, 0f));
            chain = Chain(scene + "Story", build());
        });
    }

    [Fact]
    public void ItemGatesOwnedByAnyoneWaitOnEveryCharacter()
    {
        Room("Cellar", () => new StoryEvent[]
        {
            Event<OwnsItemConditionStoryEvent>(e => { e.itemName = "Key"; e.ownedByAnyone = true; }),
            Event<SuperItemGateStoryEvent>(e => { e.haveItems = new[] { "Key" }; e.ownedByAnyone = true; }),
            Event<DoesNotOwnItemConditionStoryEvent>(e => { e.itemName = "Key"; e.ownedByAnyone = true; }),
        });
        SceneManager.LoadScene("Cellar");
        Engine.Frames(2);
        // The key goes to Gavin, not Bertram. Both owned-by-anyone gates pass, and the chain stops
        // at index 2, waiting for nobody to own the key.
        InventoryManager.instance.AddItemByName("Key", "Gavin", false);
        Engine.Frames(2);
        Assert.Equal(2, chain.currentIndex);
        Assert.False(chain.finished);
        // Once the key is gone, the last gate opens and the chain finishes.
        InventoryManager.instance.RemoveItemByName("Key");
        Engine.Frame();
        Assert.True(chain.finished);
    }

    [Fact]
    public void AMissingCharacterIsPassedAndACharacterAppearingAsTheSceneGateStartsOpensIt()
    {
        // Cellar's only event sends the player on to Attic. The chain field then belongs to
        // Attic's chain.
        Room("Cellar", () => new StoryEvent[] { Event<EnterEitherScenesStoryEvent>(e => e.sceneName = new[] { "Attic" }) });
        Room("Attic", () => new StoryEvent[]
        {
            Event<SetCharacterStateStoryEvent>(e => e.visible = false),
            Event<HasTokenConditionStoryEvent>(e => e.token = "Lit"),
            Event<EnteredFromSceneStoryEvent>(e => e.previousScene = "Cellar"),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Entered"),
        });
        SceneManager.LoadScene("Cellar");
        Engine.Frames(2);
        // Attic's SetCharacterState event has no character set, and the chain is expected to have
        // passed it to the Lit gate at index 1.
        Assert.Equal(1, chain.currentIndex);
        // Opening the Lit gate lets the entered-from-Cellar check pass and the Entered counter
        // reach 1.
        Tokens.AddToken("Lit");
        Engine.Frames(2);
        Assert.Equal(1, Counters.GetCounterAmount("Entered"));
    }

    [Fact]
    public void AGrabLetsIdlesPlayAgainAndSpineAnimationsTeleportWhereSetAndLastTheirTimeAfterARewind()
    {
        SpineBodyAnimator body = null;
        Room("Cellar", () =>
        {
            body = bertram.GetComponentInChildren<SpineBodyAnimator>();
            // Adds a one-second Grab_floor_E animation to Bertram's skeleton data, so the grab
            // event has an animation to play.
            bertram.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.skeletonData.animations.Add(new Spine.Animation("Grab_floor_E", 1f));
            return new StoryEvent[]
            {
                Event<GrabDropItemStoryEvent>(e => { e.character = bertram; e.itemKey = "Key"; e.itemPosition = GrabDropItemStoryEvent.ItemPosition.Floor; }),
                Event<PlaySpineAnimationStoryEvent>(e => { e.spineBodyAnimator = body; e.clipToPlay = "Idle_E"; e.teleport = PlaySpineAnimationStoryEvent.Teleport.after; e.destination = new Vector2(3f, 1f); }),
                Event<PlaySpineAnimationStoryEvent>(e => { e.spineBodyAnimator = body; e.clipToPlay = "Idle_E"; e.teleport = PlaySpineAnimationStoryEvent.Teleport.before; e.destination = new Vector2(-1f, 1f); e.finishImmediately = false; }),
                Event<HasTokenConditionStoryEvent>(e => e.token = "Never"),
            };
        });
        SceneManager.LoadScene("Cellar");
        // After 1.5 s the grab and the first animation, which teleports after playing, are done.
        // The second animation teleports before it plays, so the body is already at (-1,1) and
        // idles are allowed again.
        Engine.Seconds(1.5f);
        Assert.Equal(2, chain.currentIndex);
        Assert.True(bertram.GetComponent<IdleStateAnimator>().canAnimateIdle);
        Assert.Equal(new Vector2(-1f, 1f), body.transform.GetPosition2D());
        // The second animation has finishImmediately false. It holds the chain for about another
        // second and then moves it on to the Never gate at index 3.
        Engine.Seconds(1f);
        Assert.Equal(3, chain.currentIndex);

        // Rewinding the current event and waiting 3 s brings the chain back to index 3 with the
        // body still at (-1,1).
        chain.Rewind(chain.currentEvent);
        Engine.Seconds(3f);
        Assert.Equal(3, chain.currentIndex);
        Assert.Equal(new Vector2(-1f, 1f), body.transform.GetPosition2D());
    }

    [Fact]
    public void RewindGoToPreviousEventRewindToLastConditionAndFastForward()
    {
        var dontAutoStart = Event<DontAutoStartStoryEvent>(e => e.autoStartAfterFirstTime = true);
        Level("Bedroom",
            dontAutoStart,
            Event<HasTokenConditionStoryEvent>(e => e.token = "Key"),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Steps"),
            Event<CounterConditionStoryEvent>(e => { e.counterName = "Steps"; e.condition = CounterConditionStoryEvent.Condition.MoreThanOrEqual; e.amount = 2; }),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Done"));
        Load("Bedroom");
        Assert.Equal(0, chain.currentIndex);

        // DontAutoStart holds the chain at 0 on the first load; FastForward moves it past to the
        // Key gate at 1.
        chain.FastForward();
        Assert.Equal(1, chain.currentIndex);
        Tokens.AddToken("Key");
        // Key opens the gate and Steps becomes 1. The Steps >= 2 condition then holds the chain at
        // index 3.
        Engine.Frame();
        Assert.Equal(3, chain.currentIndex);

        // the events are assets: a restart makes them anew, so DontAutoStart's state comes from the save
        Engine.Quit();
        Engine.Reset();
        dontAutoStart = Event<DontAutoStartStoryEvent>(e => e.autoStartAfterFirstTime = true);
        var keyGate = Event<HasTokenConditionStoryEvent>(e => e.token = "Key");
        // Only the first two events are made anew; events 2 to 4 are the old chain's objects. The
        // index the chain loads at comes from the save, which gives 3.
        Level("Bedroom", dontAutoStart, keyGate, chain.events[2], chain.events[3], chain.events[4]);
        Load("Bedroom");
        Assert.Equal(3, chain.currentIndex);

        Tokens.TakeToken("Key");
        // With Key taken, rewinding to the last condition goes back to the Key gate at index 1.
        chain.RewindToLastCondition(chain.currentEvent);
        Assert.Equal(1, chain.currentIndex);

        // Neither going back from the Key gate nor rewinding it moves the chain off index 1.
        chain.GoToPreviousEvent(keyGate);
        Assert.Equal(1, chain.currentIndex);

        chain.Rewind(chain.currentEvent);
        Assert.Equal(1, chain.currentIndex);
        // Key again raises Steps to 2, which satisfies the Steps >= 2 condition, and Done becomes
        // 1 as the chain finishes.
        Tokens.AddToken("Key");
        Engine.Frame();
        Assert.True(chain.finished);
        Assert.Equal(1, Counters.GetCounterAmount("Done"));
    }

    [Fact]
    public void GatesOpenOnTokensCountersAndOtherChains()
    {
        StoryEventManager other = null;
        var otherGate = Event<HasTokenConditionStoryEvent>(e => e.token = "OtherDone");
        var chainEnded = Event<StoryChainEndedConditionStoryEvent>();
        SceneManager.AddScene("Bedroom", () =>
        {
            Scenes.Level();
            other = Chain("Other", otherGate);
            // The other chain is built in the same scene and waits on OtherDone; event 8 of the
            // main chain waits for that chain to end.
            chainEnded.storyChain = other;
            chain = Chain("Main",
                Event<HasTokenConditionStoryEvent>(e => e.token = "A"),
                Event<DoesNotHaveTokenStoryEvent>(e => e.token = "B"),
                Event<TokenGateStoryEvent>(e => { e.haveTokens = new[] { "A" }; e.giveTokenOnSuccess = "G"; }),
                Event<SuperTokenGateStoryEvent>(e => { e.haveTokens = new[] { "G", "E" }; e.notHaveTokens = new[] { "B" }; }),
                Event<OldTokenGateStoryEvent>(e => { e.HaveTokenContinue = "F"; e.DoNotHaveTokenContinue = "X"; }),
                Event<OldTokenGateStoryEvent>(e => e.DoNotHaveTokenContinue = "X"),
                Event<UpdateCounterStoryEvent>(e => { e.counterName = "N"; e.updateType = UpdateCounterStoryEvent.UpdateType.Set; e.updateAmount = 2; }),
                Event<CounterConditionStoryEvent>(e => { e.counterName = "N"; e.condition = CounterConditionStoryEvent.Condition.EqualTo; e.amount = 3; }),
                chainEnded,
                Event<PauseEvent>(),
                Event<PauseForFramesEvent>(e => e.frames = 1),
                Event<UpdateCounterStoryEvent>(e => e.counterName = "Done"));
        });
        SceneManager.LoadScene("Bedroom");
        Engine.Frame();
        // B is added before the chain starts, so the does-not-have-B gate at index 1 holds until B
        // is taken.
        Tokens.AddToken("B");

        // Each step waits two frames, checks where the chain stands, then does what opens that
        // gate.
        Action<int, Action> step = (index, open) =>
        {
            Engine.Frames(2);
            Assert.Equal(index, chain.currentIndex);
            open();
        };
        step(0, () => Tokens.AddToken("A"));
        step(1, () => Tokens.TakeToken("B"));
        // Index 2 gives G once A is held and passes on, so the super gate at 3 only lacks E; B was
        // already taken.
        step(3, () => Tokens.AddToken("E"));
        Assert.True(Tokens.HasToken("G"));
        // With F held, the first old gate continues; the second, which only names X, is expected
        // to pass without any token. The counter then sets N to 2.
        step(4, () => Tokens.AddToken("F"));
        // The condition at 7 wants N equal to 3. Raising it by one from 2 opens it.
        step(7, () => Counters.UpdateCounter("N"));
        step(8, () => Tokens.AddToken("OtherDone"));
        Engine.Frame();
        // The pause events at 9 and 10 keep the chain from finishing at once; four more frames let
        // it finish and raise Done to 1.
        Assert.True(chain.currentIndex >= 9);
        Assert.False(chain.finished);
        Engine.Frames(4);
        Assert.True(chain.finished);
        Assert.Equal(1, Counters.GetCounterAmount("Done"));
    }

    [Fact]
    public void AnEitherTokenGateHoldingBothTokensEndsOnlyItself()
    {
        Level("Bedroom",
            Event<HasEitherTokenConditionStoryEvent>(e => e.tokens = new[] { "C", "D" }),
            Event<HasTokenConditionStoryEvent>(e => e.token = "Z"));
        Load("Bedroom");
        // Both tokens are held when the either gate is checked, yet the chain moves only to index
        // 1 and still waits for Z.
        Tokens.AddToken("C");
        Tokens.AddToken("D");
        Engine.Frames(2);
        Assert.Equal(1, chain.currentIndex);
        Assert.False(chain.finished);
        Tokens.AddToken("Z");
        Engine.Frame();
        Assert.True(chain.finished);
    }

    [Fact]
    public void GatesOnTheSceneAndDoorTheStoryCameFromOnItsLoadAndLoadingAScene()
    {
        Level("Bedroom",
            Event<HasTokenConditionStoryEvent>(e => e.token = "Ready"),
            Event<OnStoryLoadedStoryEvent>(),
            Event<EnterEitherScenesStoryEvent>(e => { e.sceneName = new[] { "Cellar", "Hall" }; e.LevelToLoad = 1; }));
        var cameFromBedroom = Event<CameFromSceneConditionStoryEvent>(e => e.sceneName = "Bedroom");
        var throughItsDoor = Event<CameFromSceneConditionStoryEvent>(e => { e.sceneName = "Bedroom"; e.specificDoor = true; e.doorName = "BedroomDoor"; });
        StoryEventManager hallStory = null, doorStory = null;
        SceneManager.AddScene("Hall", () => { Scenes.Level(); hallStory = Chain("HallStory", cameFromBedroom); doorStory = Chain("DoorStory", throughItsDoor); });
        SceneManager.AddScene("Cellar", Scenes.Level);
        // After Ready, the chain stops at the story-loaded event. Loading Bedroom again lets it
        // pass, and the chain then loads Hall.
        Load("Bedroom");
        Tokens.AddToken("Ready");
        Engine.Frames(2);
        Assert.Equal(1, chain.currentIndex);

        Load("Bedroom");
        Engine.Frames(2);

        Assert.Equal("Hall", Application.loadedLevelName);
        // The Hall chain only asks for Bedroom and finishes. The door chain also asks for
        // BedroomDoor, and no door was given when Bedroom sent the player on, so it stays open.
        Assert.True(hallStory.finished);
        Assert.False(doorStory.finished);
    }

    [Fact]
    public void TheStorySwitchesObjectsOnAndOffAndTheAIOff()
    {
        GameObject shown = null, hidden = null;
        UtilityAI ai = null;
        // Keeps the objects switched for 3 frames. The ActiveChange it uses is made inside the
        // scene and attached to the event by the builder.
        var forFrames = Event<ChangeActiveItemsForFramesEvent>(e => e.frames = 3);
        SceneManager.AddScene("Bedroom", () =>
        {
            Scenes.Level();
            shown = new GameObject("Ghost");
            shown.SetActive(false);
            hidden = new GameObject("Curtain");
            var change = new GameObject("Change").AddComponent<ActiveChange>();
            change.onForFrames = new[] { shown };
            change.offForFrames = new[] { hidden };
            forFrames.activeChange = change;
            ai = new GameObject("Robot").AddComponent<UtilityAI>();
            chain = Chain("Main",
                Event<DeactivateAIEvent>(e => e.UtilityAI = ai),
                forFrames,
                Event<HasTokenConditionStoryEvent>(e => e.token = "Rewind"),
                Event<RewindStoryChainStoryEvent>());
        });
        SceneManager.LoadScene("Bedroom");
        Engine.Frames(2);
        Assert.False(ai.enabled);
        // After two frames the AI is off and the change is in force, with Ghost on and Curtain
        // off. Four more frames pass its three and reach the Rewind gate at 2.
        Assert.Equal(1, chain.currentIndex);
        Assert.True(shown.activeSelf);
        Assert.False(hidden.activeSelf);
        Engine.Frames(4);
        Assert.Equal(2, chain.currentIndex);

        // Rewinding the chain puts the objects back the way they were before the change.
        Tokens.AddToken("Rewind");
        Engine.Frame();
        Assert.False(shown.activeSelf);
        Assert.True(hidden.activeSelf);
    }

    [Fact]
    public void APauseWaitsItsFramesAndAFastForwardedEitherGateGivesItsFirstToken()
    {
        Level("Bedroom",
            Event<PauseForFramesEvent>(e => e.frames = 5),
            Event<HasEitherTokenConditionStoryEvent>(e => e.tokens = new[] { "C", "D" }),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Done"));
        Load("Bedroom");
        // Load already waited 2 frames and 2 more are waited here, 4 in all, short of the 5-frame
        // pause. Four more go past it to the either gate.
        Engine.Frames(2);
        Assert.Equal(0, chain.currentIndex);
        Engine.Frames(4);
        Assert.Equal(1, chain.currentIndex);

        // Fast-forwarding past the either gate gives its first token, C, and the last counter
        // raises Done to 1.
        chain.FastForward();
        Assert.True(Tokens.HasToken("C"));
        Assert.Equal(1, Counters.GetCounterAmount("Done"));
    }
}

/// <summary>Story events that move characters, speak and pan, on the stage the example builds.</summary>
public class StoryEventsOnStageTests : StageTest
{
    [Fact]
    public void ADialogueOnATokenConditionAndAPanWithNoTargetNamedEndTheirEvents()
    {
        Transform camera = null;
        Stage(() =>
        {
            camera = GameObject.Find("Main Camera").transform;
            camera.gameObject.AddComponent<CameraPanner>().serialisationGuid = "Panner";
            return new StoryEvent[]
            {
                E<HasTokenConditionStoryEvent>(e => e.token = "Greeted"),
                E<ConditionalDialogueStoryEvent>(e =>
                {
                    e.advanceCondition = ConditionalDialogueStoryEvent.AdvanceStoryCondition.Token;
                    e.conditionName = "Greeted";
                    e.TrueDialogue = E<DialogueStoryEvent>(d => d.dialogue = Scenes.Lines("BertramReply"));
                    e.FalseDialogue = E<DialogueStoryEvent>(d => d.dialogue = Scenes.Lines("CupboardLocked"));
                }),
                E<CameraControlStoryEvent>(e => { e.PanCamera = e.FocusOnTarget = true; e.panCoordinates = new Vector2(3f, 1f); }),
                E<HasTokenConditionStoryEvent>(e => e.token = "Never"),
            };
        });
        // Greeted both opens gate 0 and makes the conditional dialogue pick TrueDialogue, whose
        // line is checked in the Dialogue-tagged label.
        TokenManager.instance.AddToken("Greeted");
        Engine.Frames(2);
        Assert.Equal("I missed you, dear.", GameObject.FindGameObjectWithTag("Dialogue").GetComponent<UILabel>().text);
        // Within 5 s the dialogue ends and the pan, which names no target, moves the camera to
        // (3,1) and ends its event. The chain reaches the Never gate at 3.
        Engine.Seconds(5f);
        Assert.Equal(3, chain.currentIndex);
        Assert.True(Vector2.Distance(new Vector2(3f, 1f), camera.position) < 0.01f);
    }

    [Fact]
    public void AWalkHoldsInputMoveSpeedSetsFootstepsAndCarryingAndWalkingAreDoneOnceEvenWhenFastForwarded()
    {
        FootstepContainer feet = null;
        SpriteStateHandler lamp = null, rug = null;
        Sprite vase = Scenes.Art("Vase");
        Stage(() =>
        {
            bertram.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.skeletonData.animations.Add(
                new Spine.Animation("Lift_E", 0.8f, new Spine.Event(0.4f, new Spine.EventData("GrabItem"))));
            feet = new GameObject("Feet").AddComponent<FootstepContainer>();
            feet.transform.SetParent(bertram.transform, false);
            var carrySprite = new GameObject("CarryObjectSprite", typeof(SpriteRenderer), typeof(SpriteStateHandler));
            carrySprite.transform.SetParent(new GameObject("CarryObject").transform, false);
            carrySprite.transform.parent.SetParent(bertram.transform, false);
            lamp = new GameObject("Lamp", typeof(SpriteRenderer)).AddComponent<SpriteStateHandler>();
            rug = new GameObject("Rug", typeof(SpriteRenderer)).AddComponent<SpriteStateHandler>();
            lamp.SetState(false);
            rug.SetState(false);
            return new StoryEvent[]
            {
                E<WalkStoryEvent>(e => { e.destination = new Vector2(3f, 0f); e.DisableInputWhileWalking = true; }),
                E<SetCharacterMoveSpeedStoryEvent>(e => { e.character = bertram.mover; e.speed = 3; e.footSteps = false; }),
                E<SetCarryStateStoryEvent>(e => { e.character = bertram; e.objectSprite = vase; e.Anim = "Lift_E"; e.AnimDuration = 0.8f; e.enableSprites = new[] { lamp }; }),
                E<HasTokenConditionStoryEvent>(e => e.token = "Rug"),
                E<SetCarryStateStoryEvent>(e => { e.character = bertram; e.Anim = "Lift_E"; e.AnimDuration = 0.8f; e.enableSprites = new[] { rug }; }),
                E<WalkStoryEvent>(e => e.destination = new Vector2(-3f, 0f)),
                E<HasTokenConditionStoryEvent>(e => e.token = "Never"),
            };
        });
        // The first walk disables input while it runs, so the counter holding input off is not
        // empty until the walk ends.
        Assert.False(TouchManager.instance.disabledTokenCounter.Empty);
        Until(() => chain.currentIndex == 3);
        Assert.True(TouchManager.instance.disabledTokenCounter.Empty);
        // Move speed 3 with footSteps false turns Bertram's footstep container off, and the
        // finished carry has switched the lamp on.
        Assert.False(feet.enabled);
        Assert.True(lamp.state);

        // a later animation with a grab in it is none of the finished carry's business
        lamp.SetState(false);
        bertram.GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "Lift_E", false);
        // Replaying Lift_E runs past its GrabItem event at 0.4 s. The lamp must stay off, so the
        // carry event that already finished does not react again.
        Engine.Seconds(0.6f);
        Assert.False(lamp.state);

        TokenManager.instance.AddToken("Rug");
        Engine.Frame();
        // Fast-forwarding the second carry still switches the rug on and moves the chain to 5.
        chain.FastForward();
        Assert.Equal(5, chain.currentIndex);
        Assert.True(rug.state);
        Engine.Frames(2);
        // Fast-forwarding the walk ends it with Bertram already at its destination, (-3,0).
        chain.FastForward();
        Assert.Equal(6, chain.currentIndex);
        Assert.True(Vector2.Distance(new Vector2(-3f, 0f), bertram.transform.position) < 0.01f);
    }

    [Fact]
    public void CharacterAnimationsEndTheirEventsOnTimeAndGiveBackIdles()
    {
        var tick = new AnimationClip { name = "Tick", length = 1f };
        Stage(() =>
        {
            var clock = new GameObject("Clock", typeof(SpriteRenderer), typeof(SpriteStateHandler)).AddComponent<Animator>();
            clock.runtimeAnimatorController = new RuntimeAnimatorController(tick);
            var sprite = clock.gameObject.AddComponent<SpriteAnimator>();
            return new StoryEvent[]
            {
                E<PlayCharacterAnimationStoryEvent>(e => { e.spriteAnimator = sprite; e.clipToPlay = tick; e.duration = 1f; }),
                E<HasTokenConditionStoryEvent>(e => e.token = "Bow"),
                E<PlaySpineBodyAnimatorStoryEvent>(e => { e.character = bertram; e.clipToPlay = "Idle_E"; e.finishImmediately = false; e.duration = 1f;
                    e.teleport = PlaySpineBodyAnimatorStoryEvent.Teleport.before; e.destination = new Vector2(2f, 1f);
                    e.affectRandomIdles = PlaySpineBodyAnimatorStoryEvent.AffectRandomIdles.Enable; }),
                E<HasTokenConditionStoryEvent>(e => e.token = "Never"),
            };
        });
        // Right after the stage loads, the clock animation's event has already let the chain reach
        // the Bow gate, and Bertram is hidden. After 1.5 s he is shown again at his starting
        // point.
        Assert.Equal(1, chain.currentIndex);
        Assert.False(bertram.visible);
        Engine.Seconds(1.5f);
        Assert.True(bertram.visible);
        Assert.True(Vector2.Distance(Vector2.zero, bertram.transform.position) < 0.01f);

        TokenManager.instance.AddToken("Bow");
        // The body animation teleports before it plays, so half a second in Bertram is at (2,1)
        // with idles off. It lasts its 1 s duration, then idles come back as the chain reaches 3.
        Engine.Seconds(0.5f);
        Assert.Equal(2, chain.currentIndex);
        Assert.True(Vector2.Distance(new Vector2(2f, 1f), bertram.transform.position) < 0.01f);
        Assert.False(bertram.GetComponent<IdleStateAnimator>().canAnimateIdle);
        Engine.Seconds(1f);
        Assert.Equal(3, chain.currentIndex);
        Assert.True(bertram.GetComponent<IdleStateAnimator>().canAnimateIdle);
    }
}

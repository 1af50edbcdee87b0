/*
 * Stories, animation hooks and scene changes are checked here for how they move, show, dress and
 * animate the characters on a built stage. Each test builds a stage through the inherited Stage
 * helper, usually returning a list of StoryEvents that the chain runs in order while
 * chain.currentIndex tracks the step. The test drives time with Engine.Frame, Frames, Seconds and
 * Until, and releases Hold steps by adding the matching token through TokenManager. Then it
 * asserts positions, headings, current Spine animation names, renderer states, skins, inventory
 * and counters. Several tests register extra scenes with SceneManager.AddScene and follow the
 * characters across a load, fetching them again from CharacterManager afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using JalviVo;
using Spine.Unity;
using Tortatro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Characters moved, animated, dressed and made to carry by the story, on a stage built as a level is.</summary>
public class CharacterTests : StageTest
{
    /// <summary>
    /// Builds a Spine animation with the given name, length and events and appends it to the
    /// skeleton data of the character's child SkeletonAnimation. Every body that shares that data
    /// asset can then play it by name, which the hand-built robot test relies on.
    /// </summary>
    static Spine.Animation Animation(Character c, string name, float duration, params Spine.Event[] events)
    {
        var animation = new Spine.Animation(name, duration, events);
        c.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.skeletonData.animations.Add(animation);
        return animation;
    }

    /// <summary>
    /// Each call creates its own EventData, so only the name ties the event to the handlers that
    /// listen for it. The time is where in the animation the event is raised.
    /// </summary>
    static Spine.Event SpineEvent(float time, string name) { return new Spine.Event(time, new Spine.EventData(name)); }

    /// <summary>
    /// Reads the name of the animation on track 0, the one the body animators drive. It assumes
    /// track 0 already has an entry; a body that has played nothing would fail here rather than
    /// return a name.
    /// </summary>
    static string Body(Character c) { return c.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).Animation.name; }

    /// <summary>
    /// Switches the character's Head to layered heads. The existing TalkSprite becomes the talk
    /// head, and new empty renderers are added for the quarter and back heads, so tests can check
    /// which of the three is enabled for a heading.
    /// </summary>
    static FrontBackHead LayeredHeads(Character c)
    {
        var head = c.transform.Find("Head").GetComponent<FrontBackHead>();
        head.usingLayeredHeads = true;
        head.talkHead = head.transform.Find("TalkSprite").GetComponent<SpriteRenderer>();
        head.quarterHead = Add<SpriteRenderer>("QuarterHead", head.transform);
        head.backHead = Add<SpriteRenderer>("BackHead", head.transform);
        return head;
    }

    [Fact]
    public void TheStoryWalksRunsTeleportsAndTurnsCharacters()
    {
        // Declared outside the setup callback so the RunStoryEvent lambda and later asserts see
        // the same marker.
        Transform marker = null;
        Stage(() =>
        {
            marker = new GameObject("Marker").transform;
            marker.position = new Vector3(5f, -2f, 0f);
            return new StoryEvent[]
            {
                E<WalkStoryEvent>(e => e.destination = new Vector2(-3f, 1f)),
                E<RunStoryEvent>(e => { e.UseTarget = true; e.Target = marker; e.targetRange = 1f; }),
                E<TeleportCharacterStoryEvent>(e => e.destination = new Vector2(0f, -3f)),
                E<FaceTargetStoryEvent>(e => { e.character = bertram; e.target = gavin.transform; e.head = true; }),
                E<ChangeHeadingStoryEvent>(e => { e.characterName = "Gavin"; e.heading = CharacterHeading.Heading.W; }),
                Hold("Never"),
            };
        });
        // Index 1 means the walk step has finished, so Bertram must already stand at its
        // destination within 0.01.
        Until(() => chain.currentIndex == 1);
        Assert.True(Vector2.Distance(new Vector2(-3f, 1f), bertram.transform.GetPosition2D()) < 0.01f);
        // Two frames let the run step start before the body animation is read. The marker at x=5
        // lies east of (-3, 1), hence Run_E, and a run must not set the walk flag.
        Engine.Frames(2);
        Assert.Equal("Run_E", Body(bertram));
        Assert.False(bertram.GetComponent<MoveStateAnimator>().isWalking);

        // Index 5 is the Hold, so the teleport, the face-target and the heading change have all
        // completed.
        Until(() => chain.currentIndex == 5);
        Assert.True(Vector2.Distance(new Vector2(0f, -3f), bertram.transform.GetPosition2D()) < 0.01f);
        // Heading values are plain ints. A W heading reads back as 6, the same value that
        // SetHeading(6) later turns into Walk_W.
        Assert.Equal(2, bertram.characterHeading.heading);
        Assert.Equal(6, gavin.characterHeading.heading);
        // After the run, the teleport and the turns, the walk flag is expected to read true again.
        Assert.True(bertram.GetComponent<MoveStateAnimator>().isWalking);
    }

    [Fact]
    public void TheRunStopsInRangeOfItsTarget()
    {
        Transform marker = null;
        Stage(() =>
        {
            marker = new GameObject("Marker").transform;
            marker.position = new Vector3(6f, 0f, 0f);
            return new StoryEvent[] { E<RunStoryEvent>(e => { e.characterName = "Gavin"; e.UseTarget = true; e.Target = marker; e.targetRange = 1.5f; }), Hold("Never") };
        });
        // The run targets a marker at (6, 0) with a range of 1.5. The assert requires Gavin to
        // stop inside that range but not closer than 1, and to be standing still.
        Until(() => chain.currentIndex == 1);
        float distance = Vector2.Distance(marker.position, gavin.transform.GetPosition2D());
        Assert.True(distance <= 1.5f && distance > 1f, "stopped at " + distance);
        Assert.False(gavin.mover.isMoving);
    }

    [Fact]
    public void TheStorySwitchesShowsHidesAndChangesHowCharactersWalk()
    {
        Stage(() =>
        {
            // The footstep container and FootCollider children are added before any event runs, so
            // Bertram is walking with them by the time the pull and limp steps change his walk.
            var feet = Add<FootstepContainer>("Feet", bertram.transform);
            Add<Transform>("FootCollider", bertram.transform);
            feet.footstepSource = Sound("Step");
            var walk = bertram.GetComponent<MoveStateAnimator>();
            return new StoryEvent[]
            {
                E<SetInteractiveCharacterStoryEvent>(e => { e.character = gavin; e.point = new Vector2(1f, 1f); e.HidePreviousCharacter = true; }),
                E<WalkStoryEvent>(e => e.destination = new Vector2(-3f, 1f)),
                Hold("Show"),
                E<SetCharacterStateStoryEvent>(e => { e.character = bertram; e.visible = true; }),
                E<SetCharacterToIdleStoryEvent>(e => e.characterName = "Gavin"),
                E<SetCharacterMoveSpeedStoryEvent>(e => { e.character = bertram.mover; e.speed = 6; }),
                E<MakeCharacterPullStoryEvent>(e => { e.Character = walk; e.pullState = MakeCharacterPullStoryEvent.PullState.PullBegin; }),
                Hold("Limp"),
                E<ModifyCharacterWalkStoryEvent>(e => { e.Character = walk; e.Modify = ModifyCharacterWalkStoryEvent.ModifyType.Walk; e.modifierString = "limp"; }),
                Hold("Never"),
            };
        });
        // One frame is enough for the first step. Gavin becomes interactive at (1, 1), the
        // inventory follows him, and Bertram, the previous character, is hidden.
        Engine.Frame();
        Assert.Same(gavin, CharacterManager.instance.interactiveCharacter);
        Assert.Equal("Gavin", InventoryManager.instance.currentInventory.owningCharacterName);
        Assert.True(Vector2.Distance(new Vector2(1f, 1f), gavin.transform.GetPosition2D()) < 0.01f);
        Assert.False(bertram.visible);
        Assert.False(bertram.GetComponentInChildren<MeshRenderer>().enabled);
        // A hidden character is expected both to have its renderer off and to sit beyond z 999.
        Assert.True(bertram.transform.position.z > 999f);

        // The Show token releases the first Hold. Two frames carry the chain through visibility,
        // idle, speed and pull up to the Limp Hold.
        TokenManager.instance.AddToken("Show");
        Engine.Frames(2);
        Assert.True(bertram.visible);
        Assert.True(bertram.GetComponentInChildren<MeshRenderer>().enabled);
        // Showing the character must also return z to exactly 0, undoing the push beyond 999.
        Assert.Equal(0f, bertram.transform.position.z);
        Assert.Equal(6f, bertram.mover.speed);
        // Index 2 of walkStateNames holds the east walk. The pull begin step renames it to
        // Walk_E_pull and flips the skeleton on X.
        Assert.Equal("Walk_E_pull", bertram.GetComponent<MoveStateAnimator>().walkStateNames[2]);
        Assert.True(bertram.GetComponentInChildren<SkeletonAnimation>().skeleton.flipX);

        TokenManager.instance.AddToken("Limp");
        Engine.Frames(2);
        // The limp modifier replaces the pull suffix in the same slot rather than adding to it.
        Assert.Equal("Walk_E_limp", bertram.GetComponent<MoveStateAnimator>().walkStateNames[2]);

        // a hide token and switching off, in either order, leave the character where it stood
        bertram.SetActive(false);
        // A token is added and removed while the character is switched off. The character stays
        // pushed back until SetActive(true), which must restore position zero.
        bertram.RemoveHideToken(bertram.AddHideToken());
        Assert.True(bertram.transform.position.z > 999f);
        bertram.SetActive(true);
        Assert.Equal(Vector3.zero, bertram.transform.position);
        // Here the token is taken while the character is active and released while it is off.
        // Switching it back on must still leave it at position zero.
        var token = bertram.AddHideToken();
        bertram.SetActive(false);
        bertram.RemoveHideToken(token);
        bertram.SetActive(true);
        Assert.Equal(Vector3.zero, bertram.transform.position);
    }

    [Fact]
    public void ASequenceRunsItsStepsInTurnAndAStoppedIdleCharacterOrACutOffPathDoNoHarm()
    {
        // No events are passed, so the stage only supplies the two characters.
        Stage();
        // Clears whatever Bertram's state machine is doing before the sequence is built. The
        // sequence itself is never passed to RunAction in this test.
        bertram.stateMachine.ForceIneruptCurrentAction();
        bool done = false;
        var sequence = new SequentialCharacterAction(bertram, new System.Collections.Generic.List<CharacterAction>
        {
            new MoveToPointCharacterAction(bertram, new Vector2(-2f, 0f), false),
            new MoveToPointCharacterAction(bertram, new Vector2(-2f, 2f), false),
        });
        // Set after construction; the flag is only read after both steps have had time to finish.
        sequence.onDoneEvent += () => done = true;
        Engine.Seconds(1f);
        // While the sequence is still moving, RunAction must refuse this move. The refused target
        // (3, 0) must leave no trace, and Bertram ends exactly at the sequence's last point (-2,
        // 2).
        Assert.False(bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(3f, 0f), true)));
        Engine.Seconds(1f);
        Assert.True(done);
        Assert.True(Vector2.Distance(new Vector2(-2f, 2f), bertram.transform.GetPosition2D()) < 0.01f);

        // Nodes a and b are linked both ways; the island has no edges at all.
        Node a = new Node(Vector2.zero), b = new Node(Vector2.right), island = new Node(new Vector2(5f, 5f));
        a.edges.Add(new Edge(b, 1f));
        b.edges.Add(new Edge(a, 1f));
        // Asks for a path to the unlinked island. The assert only requires the path to end at the
        // island's position, with no exception along the way.
        var path = new GraphPathfinder(new System.Collections.Generic.List<Node> { a, b, island }).GetPath(Vector2.zero, new Vector2(5f, 5f));
        Assert.Equal(island.position, path.Last());
    }

    [Fact]
    public void EnteringALevelThroughADoorWalksTheCharactersInAndOpensItsGate()
    {
        // The Hall's door sits at x = -5.5 and leads back to BertramWifeRoom. Its entry point
        // offsets (0.5, -1) and walk-to (2, -1) are added to the door's x for Bertram: he starts
        // at (-5, -1) and walks to (-3.5, -1). Gavin's own pair takes him from (-5, -2) to (-4,
        // -2).
        SceneManager.AddScene("Hall", () =>
        {
            Scenes.Level();
            Scenes.Core();
            Scenes.Floor(new Vector2(-6f, -3f), new Vector2(6f, -3f), new Vector2(6f, 1f), new Vector2(-6f, 1f));
            Scenes.Character("Bertram", new Vector3(0f, -2f, 0f));
            Scenes.Character("Gavin", new Vector3(3f, -2f, 0f));
            var door = Scenes.Door("HallDoor", new Vector3(-5.5f, 0f, 0f), "BertramWifeRoom", new Vector2(0.5f, -1f), new Vector2(2f, -1f));
            door.OnEnterSceneGavinStartPoint = new Vector2(0.5f, -2f);
            door.OnEnterSceneGavinWalkToOffset = new Vector2(1.5f, -2f);
            // Only the story whose previousScene names the room just left should run. Entered
            // proves the match, and Wrong proves the other story stays shut.
            Scenes.Story("HallStory", E<EnteredFromSceneStoryEvent>(e => e.previousScene = "BertramWifeRoom"), E<UpdateCounterStoryEvent>(e => e.counterName = "Entered"));
            Scenes.Story("CellarStory", E<EnteredFromSceneStoryEvent>(e => e.previousScene = "Cellar"), E<UpdateCounterStoryEvent>(e => e.counterName = "Wrong"));
        });
        SceneManager.LoadScene("BertramWifeRoom");
        Engine.Seconds(1f);
        Vector2 door = GameObject.Find("RoomDoor").transform.position;
        // Presses the mouse over the room's RoomDoor for one frame and releases it on the next, a
        // full click, so the door takes the characters to the Hall.
        Input.SetMouse(Camera.main.WorldToScreenPoint(door), true);
        Engine.Frame();
        Input.SetMouse(Camera.main.WorldToScreenPoint(door), false);
        Engine.Frames(3);

        Assert.Equal("Hall", Application.loadedLevelName);
        // The loaded scene has its own characters, so the fields are fetched again before any
        // position is read.
        bertram = CharacterManager.instance.GetCharacter("Bertram");
        gavin = CharacterManager.instance.GetCharacter("Gavin");
        Assert.True(Vector2.Distance(new Vector2(-5f, -1f), bertram.transform.GetPosition2D()) < 0.1f);
        Assert.True(Vector2.Distance(new Vector2(-5f, -2f), gavin.transform.GetPosition2D()) < 0.1f);
        // On arrival, before the walk in, the counter must still be 0. It reaches 1 only after the
        // two seconds of walking.
        Assert.Equal(0, CounterManager.instance.GetCounterAmount("Entered"));

        Engine.Seconds(2f);
        Assert.True(Vector2.Distance(new Vector2(-3.5f, -1f), bertram.transform.GetPosition2D()) < 0.01f);
        Assert.True(Vector2.Distance(new Vector2(-4f, -2f), gavin.transform.GetPosition2D()) < 0.01f);
        Assert.Same(bertram, CharacterManager.instance.interactiveCharacter);
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Entered"));
        Assert.Equal(0, CounterManager.instance.GetCounterAmount("Wrong"));
    }

    [Fact]
    public void TheStoryLeavesWithNoDoorNamedAndThePlayingCharacterComesInByTheDoorOrWhereItStands()
    {
        // Builds a room with the floor and both characters. The flag decides whether a CellarDoor
        // back to Stage is placed, and the callback adds the room's stories.
        Action<string, bool, Action> room = (name, door, story) => SceneManager.AddScene(name, () =>
        {
            Scenes.Level();
            Scenes.Core();
            Scenes.Floor(new Vector2(-6f, -3f), new Vector2(6f, -3f), new Vector2(6f, 1f), new Vector2(-6f, 1f));
            Scenes.Character("Bertram", new Vector3(0f, -2f, 0f));
            Scenes.Character("Gavin", new Vector3(3f, -2f, 0f));
            if (door) Scenes.Door("CellarDoor", new Vector3(-5.5f, 0f, 0f), "Stage", new Vector2(0.5f, -1f), new Vector2(2f, -1f));
            story();
        });
        // The Cellar story fires on arrival from Stage and at once sends the party on to Attic.
        room("Cellar", true, () => Scenes.Story("CellarStory", E<EnteredFromSceneStoryEvent>(e => e.previousScene = "Stage"),
            E<EnterEitherScenesStoryEvent>(e => e.sceneName = new[] { "Attic" })));
        // Attic has no door, so its arrivals cannot use door offsets.
        room("Attic", false, () =>
        {
            Scenes.Story("AtticStory", E<EnteredFromSceneStoryEvent>(e => e.previousScene = "Cellar"), E<UpdateCounterStoryEvent>(e => e.counterName = "FromCellar"));
            Scenes.Story("OldStory", E<EnteredFromSceneStoryEvent>(e => e.previousScene = "Stage"), E<UpdateCounterStoryEvent>(e => e.counterName = "Wrong"));
        });
        Stage(() => new StoryEvent[] { Hold("Go"), E<EnterSceneStoryEvent>(e => e.sceneName = "Cellar") });
        // Gavin is made the playing character before the Go token, so the scene change must carry
        // him, not Bertram.
        CharacterManager.instance.SetInteractiveCharacter(gavin, false);
        TokenManager.instance.AddToken("Go");
        Until(() => Application.loadedLevelName == "Cellar");
        Engine.Frames(2);
        gavin = CharacterManager.instance.GetCharacter("Gavin");
        // In the Cellar Gavin takes the door's entry point: -5.5 + 0.5 = -5 on x, with y -1, the
        // point Bertram used in the Hall test.
        Assert.True(Vector2.Distance(new Vector2(-5f, -1f), gavin.transform.GetPosition2D()) < 0.1f);

        Until(() => Application.loadedLevelName == "Attic");
        Engine.Frames(3);
        gavin = CharacterManager.instance.GetCharacter("Gavin");
        // In the doorless Attic Gavin must still be the interactive character. Only the story for
        // arrival from Cellar may count.
        Assert.Same(gavin, CharacterManager.instance.interactiveCharacter);
        Assert.Equal(new[] { 1, 0 }, new[] { CounterManager.instance.GetCounterAmount("FromCellar"), CounterManager.instance.GetCounterAmount("Wrong") });
    }

    [Fact]
    public void CharactersIdleByMoodWalkByHeadingAndTurnTheirHeads()
    {
        FrontBackHead head = null;
        Stage(() =>
        {
            Animation(bertram, "Idle_Look", 1f);
            Animation(bertram, "Idle_Sigh", 1f);
            var idle = bertram.GetComponent<IdleStateAnimator>();
            // With random idles on, each mood draws from its own list. Each list here holds one
            // clip, so the pick is fixed.
            idle.usingRandomIdle = true;
            idle.Neutral = new[] { new IdleStateAnimator.IdleAnim { Name = "Idle_Look" } };
            idle.Sad = new[] { new IdleStateAnimator.IdleAnim { Name = "Idle_Sigh" } };
            head = LayeredHeads(bertram);
            return new StoryEvent[0];
        });
        Engine.Frames(2);
        // No mood has been set yet, so the Neutral list gives Idle_Look.
        Assert.Equal("Idle_Look", Body(bertram));

        // Talk mood and body mood are set separately. The head's Animator must show PassiveSad_E,
        // and the body must switch to the Sad list.
        bertram.talkStateAnimator.SetMood(DialogueMood.Sad);
        bertram.GetComponent<IdleStateAnimator>().SetBodyMood("Sad");
        Engine.Frames(2);
        Assert.Equal("Idle_Sigh", Body(bertram));
        Assert.True(head.talkHead.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PassiveSad_E"));

        // A target straight north of the start should give Walk_N. It should show only the back
        // head, with the talk and quarter heads off.
        bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(0f, 3f), true));
        Engine.Frames(3);
        Assert.Equal("Walk_N", Body(bertram));
        Assert.True(head.backHead.enabled && !head.talkHead.enabled && !head.quarterHead.enabled);
        // Lets the north walk run on before the next move is issued.
        Engine.Seconds(1.5f);

        // Moving to (3, 3) heads east, so the talk head must return and the back head go off.
        bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(3f, 3f), true));
        Engine.Frames(3);
        Assert.Equal("Walk_E", Body(bertram));
        Assert.True(head.talkHead.enabled && !head.backHead.enabled);
    }

    [Fact]
    public void LipSyncDrivesTheMouthWhileTheCharacterTalks()
    {
        Sprite open = Scenes.Art("MouthOpen"), round = Scenes.Art("MouthRound");
        Stage(() => new StoryEvent[0]);
        // Keys A at 0 s, O at 1 s and Rest at 2 s under the key PaintingLook, the same key as the
        // first dialogue line passed below.
        var sequences = ScriptableObject.CreateInstance<LipsyncSequenceDatabase>();
        var sequence = new LipsyncSequence { key = "PaintingLook" };
        sequence.keys.Add(new LipsyncKey { time = 0f, shape = "A" });
        sequence.keys.Add(new LipsyncKey { time = 1f, shape = "O" });
        sequence.keys.Add(new LipsyncKey { time = 2f, shape = "Rest" });
        sequences.sequences.Add(sequence);
        DialogueManager.instance.lipsyncDatabases.Add(sequences);
        var mouth = bertram.transform.Find("Head/TalkSprite");
        // Only A and O get sprites, both under the Neutral mood. The test checks those two shapes
        // and the dialogue's end.
        mouth.GetComponent<Lipsync2DAnimator>().mouthSet = new MouthSet();
        mouth.GetComponent<Lipsync2DAnimator>().mouthSet.shapes.Add(new MouthShape { mood = "Neutral", shape = "A", sprite = open });
        mouth.GetComponent<Lipsync2DAnimator>().mouthSet.shapes.Add(new MouthShape { mood = "Neutral", shape = "O", sprite = round });

        bertram.RunDialogue(Scenes.Lines("PaintingLook", "PaintingLookAgain"));
        // At 0.5 s the A key is current, so the open sprite shows.
        Engine.Seconds(0.5f);
        Assert.Same(open, mouth.GetComponent<SpriteRenderer>().sprite);
        // At 1.5 s the O key has taken over, so the round sprite shows.
        Engine.Seconds(1f);
        Assert.Same(round, mouth.GetComponent<SpriteRenderer>().sprite);
        // By 4.5 s the two lines must be over.
        Engine.Seconds(3f);
        Assert.False(DialogueManager.instance.IsRunningDialouge);
    }

    [Fact]
    public void TheSpineControllerSetAnimatesThroughTheBodyAnimator()
    {
        Character robot = null;
        Stage(() =>
        {
            // The robot is put together by hand from the Spine controller set instead of from the
            // scene builder. Its body, head and talk sprite children use the names the controller
            // components look for.
            var root = new GameObject("Robot");
            root.AddComponent<CharacterMover>();
            root.AddComponent<SpineCharacterAnimationController>();
            root.AddComponent<SpineWalkStateAnimator>();
            root.AddComponent<SpineTalkStateAnimator>();
            robot = root.AddComponent<Character>();
            var body = Add<SkeletonAnimation>("CharacterBody", root.transform);
            // Shares Bertram's data asset, so the animations added to Bertram in the loop below
            // are playable by the robot too.
            body.skeletonDataAsset = bertram.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset;
            body.gameObject.AddComponent<SpineBodyAnimator>();
            Add<Transform>("CharacterHead", root.transform);
            var talk = Add<SpriteRenderer>("TalkSprite", root.transform);
            talk.gameObject.AddComponent<Animator>();
            talk.gameObject.AddComponent<Lipsync2DAnimator>();
            foreach (var name in new[] { "Low_activity_state_0_E", "Low_activity_state_1_E", "Low_activity_state_0_W", "Low_activity_state_1_W", "Walk_W", "neutral" })
                Animation(bertram, name, 1f);
            return new StoryEvent[0];
        });
        var controller = robot.GetComponent<SpineCharacterAnimationController>();
        Engine.Frames(2);
        // Any of the four low activity idle clips may be picked, so only the prefix is checked.
        Assert.StartsWith("Low_activity_state_", Body(robot));

        // Heading 6 is west. The walk uses Walk_W and also mirrors the body, with local scale x at
        // -1.
        robot.characterHeading.SetHeading(6);
        controller.ChangeState(CharacterAnimationState.Walking);
        Engine.Frames(2);
        Assert.Equal("Walk_W", Body(robot));
        Assert.Equal(-1f, robot.transform.Find("CharacterBody").localScale.x);

        // Returning to idle must keep the west heading, choosing one of the _W low activity clips.
        controller.ChangeState(CharacterAnimationState.Idle);
        Engine.Frames(2);
        Assert.EndsWith("_W", Body(robot));
        Assert.Contains("activity_state_", Body(robot));
    }

    [Fact]
    public void AnimationsFromTheStoryEndTheirEventsWhenTheyEnd()
    {
        Animator clock = null;
        // A one second looping clip, so it never ends on its own; the play step has to rely on its
        // duration.
        var tick = new AnimationClip { name = "Tick", length = 1f, wrapMode = WrapMode.Loop };
        var gradient = new Gradient();
        gradient.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.red, 1f) },
            new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
        Stage(() =>
        {
            Animation(bertram, "Wave", 0.5f);
            Animation(bertram, "Bow", 0.75f);
            // Adds a torso slot for the tint to colour. Its colour is read back from Slots[0] at
            // the end.
            bertram.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.skeletonData.slots.Add(new Spine.SlotData("torso"));
            clock = Add<Animator>("Clock");
            clock.runtimeAnimatorController = new RuntimeAnimatorController(tick);
            var sprite = clock.gameObject.AddComponent<SpriteAnimator>();
            var parameters = clock.gameObject.AddComponent<SpriteAnimationParamaters>();
            var body = bertram.GetComponentInChildren<SpineBodyAnimator>();
            return new StoryEvent[]
            {
                E<PlayAnimationStoryEvent>(e => { e.spriteToAnimate = sprite; e.clipToPlay = tick; e.finishImemdiatly = false; e.duration = 1f; }),
                E<StopAnimationStoryEvent>(e => e.animator = sprite),
                E<PlaySpineAnimationStoryEvent>(e => { e.spineBodyAnimator = body; e.clipToPlay = "Wave"; e.finishImmediately = false; e.duration = 0.5f; }),
                E<PlaySpineBodyAnimatorStoryEvent>(e => { e.character = bertram; e.clipToPlay = "Bow"; e.finishImmediately = false; e.autoDuration = true; }),
                E<SetAnimParamStoryEvent>(e => { e.animators = new[] { parameters }; e.parameterType = SetAnimParamStoryEvent.ParameterType.Bool; e.Label = "Open"; e.Bool = true; }),
                E<SetCharacterMoodStoryEvent>(e => { e.charactername = "Bertram"; e.mood = DialogueMood.Happy; }),
                E<TintCharacterStoryEvent>(e => { e.character = bertram; e.gradient = gradient; e.duration = 0.5f; }),
                Hold("Never"),
            };
        });
        // Halfway through the one second play step the chain is still on step 0, because
        // finishImemdiatly is false.
        Engine.Seconds(0.5f);
        Assert.Equal(0, chain.currentIndex);
        Assert.True(clock.enabled && clock.GetCurrentAnimatorStateInfo(0).IsName("Tick"));

        // Step 2 means the stop step has run, and it must have disabled the clock's Animator.
        Until(() => chain.currentIndex == 2);
        Assert.False(clock.enabled);
        Engine.Frames(2);
        Assert.Equal("Wave", Body(bertram));
        // Bow uses autoDuration. Half a second after it starts the chain must still wait on it,
        // since the clip added above is 0.75 s long.
        Until(() => chain.currentIndex == 3);
        Engine.Frames(2);
        Assert.Equal("Bow", Body(bertram));
        Engine.Seconds(0.5f);
        Assert.Equal(3, chain.currentIndex);

        // Index 6 means the bool parameter and the Happy mood steps are done. The mood shows on
        // the talk head as PassiveHappy_E.
        Until(() => chain.currentIndex == 6);
        Assert.True(clock.GetBool("Open"));
        Assert.True(bertram.transform.Find("Head/TalkSprite").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PassiveHappy_E"));
        // Step 7 means the half second tint has ended on the gradient's last key, pure red: r 1
        // and g 0.
        Until(() => chain.currentIndex == 7);
        var torso = bertram.GetComponentInChildren<SkeletonAnimation>().skeleton.Slots[0];
        Assert.Equal(1f, torso.r);
        Assert.Equal(0f, torso.g);
    }

    [Fact]
    public void SkinsAndSkeletonsChangeWhatCharactersShowAndAreRestored()
    {
        // A second skeleton with one skin, Sheet, is registered in Resources under Ghost so the
        // change skeleton step can find it by name.
        var ghost = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        ghost.name = "Ghost";
        ghost.skeletonData = new Spine.SkeletonData();
        ghost.skeletonData.skins.Add(new Spine.Skin("Sheet"));
        Resources.Add("Ghost", ghost);
        Character robot = null;
        SceneManager.AddScene("Hall", Scenes.Level);
        Stage(() =>
        {
            var data = bertram.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.skeletonData;
            foreach (var skin in new[] { "default", "Suit", "Pyjamas" }) data.skins.Add(new Spine.Skin(skin));
            // Each skin state carries a serialisationGuid, and the robot's skeleton state below
            // does too. These are the objects the asserts after Reload expect to keep their skins.
            bertram.GetComponentInChildren<SkeletonAnimation>().gameObject.AddComponent<CharacterSkinState>().serialisationGuid = "BertramSkin";
            gavin.GetComponentInChildren<SkeletonAnimation>().gameObject.AddComponent<CharacterSkinState>().serialisationGuid = "GavinSkin";
            // Two managers are created. The test only requires that SkeletonManager.instance
            // returns the Ghost data after the reload.
            new GameObject("SkeletonManager").AddComponent<SkeletonManager>();
            new GameObject("SkeletonManager").AddComponent<SkeletonManager>();
            robot = Scenes.Character("Robot", new Vector3(-2f, 0f, 0f));
            var robotBody = robot.GetComponentInChildren<SkeletonAnimation>();
            // The robot's body does not initialise on Awake, and its skeleton is replaced by the
            // Ghost data through the story.
            robotBody.initOnAwake = false;
            robotBody.gameObject.AddComponent<CharacterSkeletonState>().serialisationGuid = "RobotSkeleton";
            LayeredHeads(bertram);
            var headSwap = bertram.gameObject.AddComponent<SpineEventHeadSwap>();
            return new StoryEvent[]
            {
                E<SetSkinStoryEvent>(e => { e.character = bertram; e.skin = "Suit"; }),
                E<SetAnimationSkinStoryEvent>(e => { e.skeletonAnimation = gavin.GetComponentInChildren<SkeletonAnimation>(); e.skin = "Pyjamas"; }),
                E<ChangeSkeletonStoryEvent>(e => { e.character = robot; e.skeletonName = "Ghost"; e.skin = "Sheet"; }),
                E<SpineHeadSwapStoryEvent>(e => { e.headSwap = headSwap; e.headState = SpineHeadSwapStoryEvent.HeadState.SpineHead; }),
                Hold("Never"),
            };
        });
        Engine.Frame();
        Func<Character, Spine.Skeleton> skeleton = c => c.GetComponentInChildren<SkeletonAnimation>().skeleton;
        Assert.Equal("Suit", skeleton(bertram).skin.Name);
        Assert.Equal("Pyjamas", skeleton(gavin).skin.Name);
        Assert.Same(ghost, robot.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset);
        Assert.Equal("Sheet", skeleton(robot).skin.Name);
        // Swapping to the Spine head must turn the talk sprite off.
        Assert.False(bertram.transform.Find("Head/TalkSprite").GetComponent<SpriteRenderer>().enabled);

        // After the reload each character is fetched again by name. Skins and the robot's swapped
        // skeleton must come back as they were set.
        Reload();
        Assert.Equal("Suit", skeleton(CharacterManager.instance.GetCharacter("Bertram")).skin.Name);
        Assert.Equal("Pyjamas", skeleton(CharacterManager.instance.GetCharacter("Gavin")).skin.Name);
        Assert.Equal("Sheet", skeleton(CharacterManager.instance.GetCharacter("Robot")).skin.Name);
        Assert.Same(ghost, SkeletonManager.instance.GetSkeletonData("Ghost"));
    }

    [Fact]
    public void SpineEventsPlayFootstepsDustSoundsHeadSwapsAndOpenTheirGate()
    {
        SoundSource step = null, sneeze = null;
        ParticleSystem dust = null;
        FrontBackHead head = null;
        Stage(() =>
        {
            // Stomp raises footstep at 0.1 s, Sneeze at 0.3 s and SpineHead at 0.5 s, so the two
            // checks below fall between and after them.
            Animation(bertram, "Stomp", 1f, SpineEvent(0.1f, "footstep"), SpineEvent(0.3f, "Sneeze"), SpineEvent(0.5f, "SpineHead"));
            step = Sound("Step");
            sneeze = Sound("SneezeSound");
            bertram.gameObject.AddComponent<SpineEventFootstep>().footstepSource = step;
            var sounds = bertram.gameObject.AddComponent<SpineEventPlaySound>();
            sounds.skelAnim = bertram.GetComponentInChildren<SkeletonAnimation>();
            sounds.SoundEvents = new[] { new SpineEventPlaySound.SpineEvent { eventName = "Sneeze", soundSource = sneeze } };
            // The particle system sits under a FootDust child, and the footstep event is expected
            // to start it.
            dust = Add<ParticleSystem>("Particles", Add<FootDust>("Dust", bertram.transform).transform);
            bertram.gameObject.AddComponent<SpineEventHeadSwap>();
            head = LayeredHeads(bertram);
            return new StoryEvent[]
            {
                E<OnSpineEventStoryEvent>(e => { e.skelAnim = bertram.GetComponentInChildren<SkeletonAnimation>(); e.trigger = "Sneeze"; }),
                E<UpdateCounterStoryEvent>(e => e.counterName = "Sneezed"),
                Hold("Never"),
            };
        });
        // Played once on track 0, outside the story, so the story only listens for the Sneeze
        // event.
        bertram.GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "Stomp", false);
        // At 0.2 s only the footstep has fired: the step sound and dust are on, while the sneeze
        // and its counter are not yet.
        Engine.Seconds(0.2f);
        Assert.True(step.GetComponent<AudioSource>().isPlaying);
        Assert.True(dust.isPlaying);
        Assert.False(sneeze.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, CounterManager.instance.GetCounterAmount("Sneezed"));

        // At 0.6 s all three events have passed. The sneeze sound plays, the OnSpineEvent step
        // lets the counter reach 1, and the head swap has switched to the Spine head.
        Engine.Seconds(0.4f);
        Assert.True(sneeze.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Sneezed"));
        Assert.True(head.spineHead);
        Assert.False(head.talkHead.enabled);
    }

    [Fact]
    public void CarryingGrabsAndPlacesAtTheAnimationsEventAndSwitchesCarryPoints()
    {
        SpriteStateHandler key = null, carried = null;
        Interaction lift = null, place = null;
        Sprite vase = Scenes.Art("Vase");
        Stage(() =>
        {
            // Both animations raise GrabItem partway through, at 0.5 s of 1 s and at 0.4 s of 0.8
            // s. That event is where the item changes hands.
            Animation(bertram, "Grab_floor_E", 1f, SpineEvent(0.5f, "GrabItem"));
            Animation(bertram, "Lift_E", 0.8f, SpineEvent(0.4f, "GrabItem"));
            key = Add<SpriteRenderer>("Key").gameObject.AddComponent<SpriteStateHandler>();
            var carryObject = Add<CarryObjectFlipper>("CarryObject", bertram.transform);
            var carrySprite = Add<SpriteRenderer>("CarryObjectSprite", carryObject.transform);
            carrySprite.enabled = false;
            carried = carrySprite.gameObject.AddComponent<SpriteStateHandler>();
            // The carried sprite starts disabled, and the vase is looked up through the Vase key
            // in its reference list.
            carried.serialisationGuid = "Carried";
            carrySprite.gameObject.AddComponent<SpriteReferenceList>().references.Add(new KeySpriteReference { keySprite = "Vase", sprite = vase });
            lift = Scenes.Hotspot<UseItemInteraction>("Lift", new Vector3(3f, 3f, 0f));
            place = Scenes.Hotspot<UseItemInteraction>("Place", new Vector3(-3f, 3f, 0f));
            var points = Add<CarryPointManager>("CarryPoints");
            // One group, Shelf, pairs the Lift and Place hotspots. The carry manager step switches
            // between them by group name.
            var shelf = new CarryPointManager.carryGroup { groupName = "Shelf", pairs = new System.Collections.Generic.List<CarryPointManager.carryGroup.InteractionPair>() };
            shelf.pairs.Add(new CarryPointManager.carryGroup.InteractionPair { pairName = "Top", lift = lift, place = place });
            points.carryGroups = new System.Collections.Generic.List<CarryPointManager.carryGroup> { shelf };
            return new StoryEvent[]
            {
                E<GrabDropItemStoryEvent>(e => { e.character = bertram; e.itemKey = "Key"; e.itemPosition = GrabDropItemStoryEvent.ItemPosition.Floor; e.disableSprites = new[] { key }; }),
                E<SetCarryStateStoryEvent>(e => { e.character = bertram; e.objectSprite = vase; e.Anim = "Lift_E"; e.AnimDuration = 0.8f; }),
                E<SetCarryManagerStateStoryEvent>(e => { e.carryPointManager = points; e.CarryGroup = "Shelf"; e.carrying = true; }),
                Hold("Never"),
            };
        });
        // At 0.3 s the GrabItem event has not come yet, so the key is still shown and touch input
        // is held off.
        Engine.Seconds(0.3f);
        Assert.Equal("Grab_floor_E", Body(bertram));
        Assert.True(key.state);
        Assert.False(TouchManager.instance.inputEnabled);
        // At 0.7 s the key has been taken away, yet no one owns it until the grab step ends. Then
        // Bertram owns it and input is back on.
        Engine.Seconds(0.4f);
        Assert.False(key.state);
        Assert.False(InventoryManager.instance.IsItemOwnedByAnyone("Key"));
        Until(() => chain.currentIndex == 1);
        Assert.True(InventoryManager.instance.IsItemOwnedByCharacter("Key", "Bertram"));
        Assert.True(TouchManager.instance.inputEnabled);

        // 0.6 s into Lift_E, past its 0.4 s event, the vase is shown in hand and the carry key
        // reads Vase.
        Engine.Seconds(0.6f);
        Assert.True(carried.state);
        Assert.Same(vase, carried.GetComponent<SpriteRenderer>().sprite);
        Assert.True(bertram.isCarrying);
        Assert.Equal("Vase", bertram.carrySpriteKey);
        // Once the carry manager step has run, carrying turns off the Lift collider and turns on
        // the Place collider.
        Until(() => chain.currentIndex == 3);
        Engine.Frame();
        Assert.False(lift.GetComponent<Collider2D>().enabled);
        Assert.True(place.GetComponent<Collider2D>().enabled);

        // The carry point's local z flips with heading: 0.5 for west (6) and -0.5 for heading 2.
        bertram.characterHeading.SetHeading(6);
        Engine.Frame();
        Assert.Equal(0.5f, carried.transform.parent.localPosition.z);
        bertram.characterHeading.SetHeading(2);
        Engine.Frame();
        Assert.Equal(-0.5f, carried.transform.parent.localPosition.z);
    }

    [Fact]
    public void AnimationEventsCallTheirHooksByName()
    {
        GameObject puppeteer = null;
        SpriteStateHandler lamp = null;
        SoundSource bell = null;
        Animator door = null;
        Stage(() =>
        {
            Animation(bertram, "Wave", 1f);
            Animation(bertram, "Bow", 1f);
            Scenes.Hotspot<UseItemInteraction>("Lever", new Vector3(3f, 3f, 0f));
            lamp = Add<SpriteRenderer>("Lamp").gameObject.AddComponent<SpriteStateHandler>();
            bell = Sound("Bell");
            door = Add<Animator>("Door");
            var cue = new AnimationClip { name = "Cue", length = 1f };
            // Events are spaced so each check below falls after a known set of them: Wave at 0.1,
            // Bow at 0.2, then the interaction, sprite, sound and door hooks between 0.3 and 0.6.
            cue.events = new[]
            {
                new AnimationEvent { time = 0.1f, functionName = "DoSpineAnimation", stringParameter = "Wave" },
                new AnimationEvent { time = 0.2f, functionName = "PlaySpineAnimator", stringParameter = "Body", intParameter = 1, floatParameter = 1f },
                new AnimationEvent { time = 0.3f, functionName = "InteractionFind", stringParameter = "Lever" },
                new AnimationEvent { time = 0.31f, functionName = "InteractionAffect", intParameter = 0 },
                new AnimationEvent { time = 0.32f, functionName = "InteractionClickType", stringParameter = "Clickable" },
                new AnimationEvent { time = 0.4f, functionName = "SwapSpriteState", stringParameter = "Lamp" },
                new AnimationEvent { time = 0.5f, functionName = "triggerSound", stringParameter = "Bell" },
                new AnimationEvent { time = 0.6f, functionName = "TriggerOtherAnimation" },
            };
            // The puppeteer's components receive the Cue events by function name. The Spine player
            // chooses from its list by index, and the trigger sets Open on the door's parameters.
            puppeteer = new GameObject("Puppeteer", typeof(AnimatorSetClickState), typeof(AnimatorSetSpriteState), typeof(AnimTriggerSound));
            puppeteer.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(cue);
            var spine = puppeteer.AddComponent<AnimatorPlaySpineAnim>();
            spine.spineAnimator = bertram.GetComponentInChildren<SpineBodyAnimator>();
            // Entry 1 is Bow and is marked to loop, so the PlaySpineAnimator event with
            // intParameter 1 must leave a looping Bow on track 0.
            spine.SpineAnimations = new[] { new AnimatorPlaySpineAnim.AnimToPlay { AnimName = "Wave" }, new AnimatorPlaySpineAnim.AnimToPlay { AnimName = "Bow", loop = true } };
            var trigger = puppeteer.AddComponent<AnimTriggerAnim>();
            trigger.animator = door.gameObject.AddComponent<SpriteAnimationParamaters>();
            trigger.Label = "Open";
            return new StoryEvent[0];
        });
        Engine.Frame();
        puppeteer.GetComponent<Animator>().Play("Cue");
        // At 0.15 s only DoSpineAnimation has fired, naming Wave.
        Engine.Seconds(0.15f);
        Assert.Equal("Wave", Body(bertram));
        Engine.Seconds(0.1f);
        Assert.Equal("Bow", Body(bertram));
        Assert.True(bertram.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).Loop);
        // At 0.85 s all events have fired. Lever cannot be clicked and its collider is off, the
        // lamp's state is switched to false, the bell plays and the door's Open bool is set.
        Engine.Seconds(0.6f);
        Assert.False(GameObject.Find("Lever").GetComponent<Interaction>().CanClick);
        Assert.False(GameObject.Find("Lever").GetComponent<Collider2D>().enabled);
        Assert.False(lamp.state);
        Assert.True(bell.GetComponent<AudioSource>().isPlaying);
        Assert.True(door.GetBool("Open"));
    }
}

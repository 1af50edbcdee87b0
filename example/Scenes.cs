using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Tortatro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the scene files and assets hold: each scene's objects, built from the game's own classes.
/// The art is blank placeholders.
/// </summary>
public static class Scenes
{
    static SkeletonDataAsset bertramSkeleton;
    static GameObject highlightPrefab, inventoryItemPrefab;
    static InventoryDatabase items;
    static TextAsset english;

    public static void Register()
    {
        // assets: made once, shared by every load of a scene
        bertramSkeleton = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        bertramSkeleton.skeletonData = new SkeletonData();
        foreach (var anim in new[] { "Idle_E", "Walk_N", "Walk_NE", "Walk_E", "Walk_S", "Walk_W", "Walk_NW", "Run_E", "Carrying_E" })
            bertramSkeleton.skeletonData.animations.Add(new Spine.Animation(anim, 1f));

        highlightPrefab = new GameObject("Highlight", typeof(TouchPromptCircle));
        new GameObject("Sprite", typeof(SpriteRenderer)).transform.SetParent(highlightPrefab.transform);
        Resources.Add("Prefabs/Highlight", highlightPrefab);
        inventoryItemPrefab = new GameObject("InventoryItem", typeof(BoxCollider), typeof(UI2DSprite), typeof(InventoryGUIItem));
        Resources.Add("Prefabs/InventoryItem", inventoryItemPrefab);

        items = ScriptableObject.CreateInstance<InventoryDatabase>();
        items.items.Add(new InventoryItem { nameLocalisationKey = "Key", sprite = Art("Key"), inspectLocalisationKey = "KeyInspect" });
        english = new TextAsset(string.Join("\n",
            "PaintingLook = A portrait of my wife. She never liked it.",
            "PaintingLookAgain = Still her.",
            "KeyPickUp = A key! I'll take that.",
            "KeyInspect = A small brass key.",
            "WifeHello = You're home early, Bertram.",
            "BertramReply = I missed you, dear.",
            "WifeKiss = Come here, you old fool.",
            "CupboardLocked = I shouldn't rummage before saying hello.",
            "CupboardOpen = Just coats in here.",
            "RugStep = This rug always squeaks.")) { name = "English" };

        var paintingLines = Lines("PaintingLook");
        var paintingAgain = Lines("PaintingLookAgain");
        var keyLines = Lines("KeyPickUp");
        var cupboardLocked = Lines("CupboardLocked");
        var cupboardOpen = Lines("CupboardOpen");
        var rugLine = Lines("RugStep");
        var hallStory = new StoryEvent[]
        {
            Event<EnteredFromSceneStoryEvent>(e => e.previousScene = "BertramWifeRoom"),
            Event<WalkStoryEvent>(e => e.destination = new Vector2(3f, -1f)),
            Event<RewindStoryChainStoryEvent>(e => { }),
        };
        var greeting = Conversation(
            Line("Wife", 0f, "WifeHello"),
            Line("Bertram", 2f, "BertramReply"),
            Line("Wife", 4f, "WifeKiss"));
        greeting.name = "Greeting";
        var wifeRoomStory = new StoryEvent[]
        {
            Event<HasTokenConditionStoryEvent>(e => e.token = "MetWife"),
            Event<ConversationStoryEvent>(e => e.conversation = greeting),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Kisses"),
            Event<CounterConditionStoryEvent>(e => { e.counterName = "Visits"; e.condition = CounterConditionStoryEvent.Condition.MoreThanOrEqual; e.amount = 2; }),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Days"),
        };

        SceneManager.AddScene("MainMenu", () => new GameObject("SaveGameInfoHandler").AddComponent<SaveGameInfoHandler>());
        SceneManager.AddScene("BertramWifeRoom", () =>
        {
            Level();
            Core();
            Floor(new Vector2(-6f, -4f), new Vector2(6f, -4f), new Vector2(6f, 0f), new Vector2(0f, 0f), new Vector2(0f, 2f), new Vector2(-6f, 2f));
            Character("Bertram", new Vector3(-4f, -3f, 0f));
            Character("Wife", new Vector3(-5.5f, -2f, 0f)).dialogueColor = new Color(1f, 0.6f, 0.8f);

            var painting = Hotspot<UseItemInteraction>("Painting", new Vector3(-3f, 3f, 0f));
            painting.pointToWalkToOffset = new Vector2(0f, -2f);
            painting.interactDialogue = paintingLines;
            painting.furtherInteractDialogue = paintingAgain;

            var key = new GameObject("KeyItem");
            key.transform.position = new Vector3(4f, -2f, 0f);
            key.AddComponent<SpriteRenderer>().sprite = Art("Key");
            key.AddComponent<SpriteStateHandler>().serialisationGuid = "KeyItemSprite";
            var pickUp = Hotspot<PickUpItemInteraction>(key, "KeyItem");
            pickUp.itemNameLocalisationKey = "Key";
            pickUp.dialogue = keyLines;

            Door("RoomDoor", new Vector3(5.5f, -1f, 0f), "Hall", new Vector2(-0.5f, 0f), new Vector2(-2f, 0f));
            Story("WifeRoomStory", wifeRoomStory);

            var cupboard = Hotspot<ModularInteraction>("Cupboard", new Vector3(-1f, 3f, 0f));
            var hello = cupboard.gameObject.AddComponent<HasTokenCondition>();
            hello.token = "MetWife";
            hello.dialogueOnFailure = cupboardLocked;
            cupboard.conditions = new InteractionCondition[] { hello };
            cupboard.gameObject.AddComponent<OnClickRunDialogue>().dialogue = cupboardOpen;

            var rug = new GameObject("Rug", typeof(ProximityTrigger)).GetComponent<ProximityTrigger>();
            rug.transform.position = new Vector3(-2f, -1f, 0f);
            rug.tagToTriggerOn = new[] { "Bertram" };
            rug.ActiveState = true;
            Story("RugStory",
                Event<ProximityConditionStoryEvent>(e => e.proximityInteraction = rug),
                Event<DialogueStoryEvent>(e => e.dialogue = rugLine),
                Event<RewindStoryChainStoryEvent>(e => { }));
        });
        SceneManager.AddScene("Hall", () =>
        {
            Level();
            Core();
            Floor(new Vector2(-6f, -3f), new Vector2(6f, -3f), new Vector2(6f, 1f), new Vector2(-6f, 1f));
            Character("Bertram", new Vector3(0f, -2f, 0f));
            Door("HallDoor", new Vector3(-5.5f, 0f, 0f), "BertramWifeRoom", new Vector2(0.5f, -1f), new Vector2(2f, -1f));
            Story("HallStory", hallStory);
        });
    }

    /// <summary>The save managers every level holds.</summary>
    public static void Level()
    {
        new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
        var managers = new GameObject("Managers");
        managers.AddComponent<TokenManager>().GenerateSerialisationGuid();
        managers.AddComponent<CounterManager>().GenerateSerialisationGuid();
    }

    /// <summary>The camera, the GUI and the managers of characters, taps, dialogue, highlights and the inventory.</summary>
    public static void Core()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();

        var uiRoot = new GameObject("UI Root", typeof(UIRoot)) { tag = "UIRoot" };
        new GameObject("PauseMenu", typeof(PauseMenuController)).transform.SetParent(uiRoot.transform);
        new GameObject("Interactions");
        var uiCamera = new GameObject("UICamera", typeof(Camera), typeof(UICamera)) { tag = "UICamera" };
        uiCamera.transform.SetParent(uiRoot.transform);
        var subtitle = new GameObject("Subtitle", typeof(UILabel), typeof(UILocalize)) { tag = "Dialogue" };
        subtitle.transform.SetParent(uiRoot.transform);
        new GameObject("Localization").AddComponent<Localization>().languages = new[] { english };

        var managers = new GameObject("GameManagers");
        managers.AddComponent<InventoryManager>().GenerateSerialisationGuid();
        managers.GetComponent<InventoryManager>().databases.Add(items);
        managers.AddComponent<TouchManager>();
        managers.AddComponent<DialogueManager>();
        managers.AddComponent<ConversationTimelineManager>();
        managers.AddComponent<NguiInputDisabler>();
        managers.AddComponent<MusicController>();
        var highlights = managers.AddComponent<HighlightManager>();
        highlights.walkHighlightPrefab = highlightPrefab.GetComponent<TouchPromptCircle>();
        highlights.standardHighlightCategoryName = "Ring";
        highlights.highlightCategories.Add(new HighlightManager.HighlightCategory { interactionTypeName = "Ring", highlightPrefab = highlights.walkHighlightPrefab });
        foreach (var fadeIn in new[] { highlights.walkAnimation, highlights.clickAnimation, highlights.hoverAnimation, highlights.showAllAnimation, highlights.hideAllHoverAnimation })
        {
            fadeIn.alphaCurve = AnimationCurve.Linear(0f, 0f, 0.3f, 1f);
            fadeIn.scaleCurve = AnimationCurve.Linear(0f, 1f, 0.3f, 1.5f);
        }
        foreach (var fadeOut in new[] { highlights.hideAllAnimation, highlights.hideAllExitHoverAnimation })
        {
            fadeOut.alphaCurve = AnimationCurve.Linear(0f, 1f, 0.3f, 0f);
            fadeOut.scaleCurve = AnimationCurve.Linear(0f, 1.5f, 0.3f, 1f);
        }
        new GameObject("CharacterManager").AddComponent<CharacterManager>();

        var inventory = new GameObject("InventoryGUI", typeof(InventoryGUIPositioner));
        inventory.transform.SetParent(uiRoot.transform);
        var slide = new GameObject("InventorySlide");
        slide.transform.SetParent(inventory.transform);
        new GameObject("ItemGrid", typeof(UIGrid)).transform.SetParent(slide.transform);
        var gui = inventory.AddComponent<InventoryGUI>();
        gui.GenerateSerialisationGuid();
        gui.guiItemPrefab = inventoryItemPrefab.GetComponent<InventoryGUIItem>();
        gui.uiCamera = uiCamera.GetComponent<UICamera>();
        gui.hoverHighlight = new GameObject("HoverHighlight").AddComponent<UI2DSprite>();
        gui.hoverHighlight.transform.SetParent(inventory.transform);
    }

    /// <summary>A door to another level: the character walks to it to leave, and walks in from it on arrival.</summary>
    public static EnterOtherSceneInteraction Door(string name, Vector3 position, string otherScene, Vector2 entryPoint, Vector2 walkIn)
    {
        var door = Hotspot<EnterOtherSceneInteraction>(name, position);
        door.otherSceneName = otherScene;
        door.pointToWalkToOffset = entryPoint;
        door.OnEnterSceneWalkToOffset = walkIn;
        return door;
    }

    public static StoryEventManager Story(string guid, params StoryEvent[] events)
    {
        var story = new GameObject(guid).AddComponent<StoryEventManager>();
        story.serialisationGuid = guid;
        story.events.AddRange(events);
        return story;
    }

    /// <summary>The walkable area: a polygon on the floor.</summary>
    public static GameObject Floor(params Vector2[] outline)
    {
        var floor = new GameObject("Floor");
        floor.AddComponent<PolygonCollider2D>().points = outline;
        floor.AddComponent<PolygonGraphContainer>();
        return floor;
    }

    /// <summary>A character as its prefab holds it: body (Spine), head with its talking sprite.</summary>
    public static Character Character(string name, Vector3 position)
    {
        var root = new GameObject(name) { tag = name };
        root.transform.position = position;
        var character = root.AddComponent<Character>();
        character.serialisationGuid = name;
        root.AddComponent<CharacterStateMachine>();
        root.AddComponent<CharacterMover>();
        root.AddComponent<CharacterAnimationController>();
        root.GetComponent<CharacterHeading>().serialisationGuid = name + "Heading";
        root.AddComponent<IdleStateAnimator>();
        root.AddComponent<MoveStateAnimator>();
        root.AddComponent<TalkStateAnimator>();

        var body = new GameObject("Body");
        body.transform.SetParent(root.transform, false);
        body.AddComponent<SkeletonAnimation>().skeletonDataAsset = bertramSkeleton;
        body.AddComponent<SpineBodyAnimator>().serialisationGuid = name + "Body";
        body.AddComponent<MeshStateHandler>();

        var head = new GameObject("Head", typeof(FrontBackHead));
        head.transform.SetParent(root.transform, false);
        var talkSprite = new GameObject("TalkSprite", typeof(SpriteRenderer), typeof(Animator), typeof(Lipsync2DAnimator));
        talkSprite.transform.SetParent(head.transform, false);

        var feet = new GameObject("FootCollider") { tag = "FootCollider" };
        feet.transform.SetParent(root.transform, false);
        feet.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.2f, 1f);
        return character;
    }

    public static T Hotspot<T>(string name, Vector3 position) where T : Interaction
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return Hotspot<T>(go, name);
    }

    public static T Hotspot<T>(GameObject go, string guid) where T : Interaction
    {
        go.transform.SetParent(GameObject.Find("Interactions").transform);
        go.AddComponent<BoxCollider2D>();
        var interaction = go.AddComponent<T>();
        interaction.serialisationGuid = guid;
        interaction.walkToBeforeInteracting = true;
        return interaction;
    }

    /// <summary>A conversation: its lines on one timeline per character.</summary>
    public static Conversation Conversation(params KeyValuePair<string, ConversationTimelineEvent>[] lines)
    {
        var conversation = ScriptableObject.CreateInstance<Conversation>();
        foreach (var line in lines)
        {
            var timeline = conversation.timelines.Find(t => t.characterName == line.Key);
            if (timeline == null)
            {
                timeline = ScriptableObject.CreateInstance<ConversationTimeline>();
                timeline.characterName = line.Key;
                conversation.timelines.Add(timeline);
            }
            timeline.events.Add(line.Value);
        }
        return conversation;
    }

    /// <summary>A line of a conversation: the character says the key's sentence at the time, for two seconds.</summary>
    public static KeyValuePair<string, ConversationTimelineEvent> Line(string character, float time, string key)
    {
        var line = ScriptableObject.CreateInstance<ConversationTimelineEvent>();
        line.startTime = time;
        line.duration = 2f;
        line.dialogue = Lines(key);
        return new KeyValuePair<string, ConversationTimelineEvent>(character, line);
    }

    /// <summary>A dialogue of one sentence per key, two seconds each.</summary>
    public static Dialogue Lines(params string[] keys)
    {
        var dialogue = ScriptableObject.CreateInstance<Dialogue>();
        foreach (var key in keys)
            dialogue.sentences.Add(new Dialogue.Sentence { localisationKey = key, duration = 2f });
        return dialogue;
    }

    /// <summary>A blank placeholder for missing art.</summary>
    public static Sprite Art(string name)
    {
        var sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static T Event<T>(Action<T> setup) where T : StoryEvent
    {
        var storyEvent = ScriptableObject.CreateInstance<T>();
        storyEvent.name = typeof(T).Name;
        setup(storyEvent);
        return storyEvent;
    }
}

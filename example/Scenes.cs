/*
 * Builds every scene in code and registers it by name. Register runs once. It creates the shared
 * assets: the skeleton data, the prefabs added to Resources, the item database, the English text,
 * and the dialogues and story chains. It then hands SceneManager.AddScene one build callback per
 * scene name, and each load of that scene runs its callback again. Most playable levels call Level
 * and then Core before anything else, because Hotspot parents every interaction under the
 * "Interactions" object that Core creates. The small helpers (Character, Door, Hotspot, Story,
 * Floor, Conversation, Line, Lines, Event) each wire up one piece from the game's own components.
 * Register must run before any scene loads, since the callbacks read the static fields it fills.
 */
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
    /// <summary>
    /// Every character made by Character gets this one skeleton asset, so Bertram, Wife and Gavin
    /// all draw from the same list of animations.
    /// </summary>
    static SkeletonDataAsset bertramSkeleton;
    /// <summary>
    /// These are kept in fields so that Core can hand the same prefab objects to HighlightManager
    /// and InventoryGUI that were registered under their Resources paths.
    /// </summary>
    static GameObject highlightPrefab, inventoryItemPrefab, dummyItemPrefab;
    /// <summary>
    /// Built by ChaseTilePrefab, which also registers each one under "Chase/" plus its name; the
    /// spawner's tilesets point at these same objects.
    /// </summary>
    static ChaseTile cratePrefab, orangePrefab;
    /// <summary>
    /// It holds 22050 mono samples at 44100 Hz, which is half a second, and it is the only clip in
    /// the chase's "Crash" category.
    /// </summary>
    static AudioClip crashClip;
    /// <summary>
    /// Each GUI object is put on this layer, and the masks below are built as 1 &lt;&lt; uiLayer
    /// (32). That way the UI camera and the inventory react only to GUI colliders, not to level
    /// hotspots.
    /// </summary>
    const int uiLayer = 5;
    /// <summary>
    /// It holds four items and one combination, and each level's InventoryManager gets it added to
    /// its databases in Core.
    /// </summary>
    static InventoryDatabase items;
    /// <summary>
    /// Each line has the form "Key = sentence". Every localisation key used by the dialogues below,
    /// plus KeyInspect, must appear here or its text has nothing to resolve to.
    /// </summary>
    static TextAsset english;

    /// <summary>
    /// Nothing in it loads a scene. It only fills the static fields and registers callbacks, so it
    /// has to be called before the first SceneManager.LoadScene.
    /// </summary>
    public static void Register()
    {
        // assets: made once, shared by every load of a scene
        bertramSkeleton = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        // The animation list starts empty on a new SkeletonData; the nine names are added next.
        bertramSkeleton.skeletonData = new SkeletonData();
        // Each animation is one second long and is registered by name only.
        foreach (var anim in new[] { "Idle_E", "Walk_N", "Walk_NE", "Walk_E", "Walk_S", "Walk_W", "Walk_NW", "Run_E", "Carrying_E" })
            bertramSkeleton.skeletonData.animations.Add(new Spine.Animation(anim, 1f));

        // The root carries TouchPromptCircle and a child "Sprite" renderer. Core uses this one
        // prefab both as the walk highlight and as the prefab of the "Ring" category.
        highlightPrefab = new GameObject("Highlight", typeof(TouchPromptCircle));
        new GameObject("Sprite", typeof(SpriteRenderer)).transform.SetParent(highlightPrefab.transform);
        Resources.Add("Prefabs/Highlight", highlightPrefab);
        // A 140 by 140 box on the UI layer lets the UI camera hit each inventory slot. The scale
        // curve rises from 0 to 1 over 0.3 seconds.
        inventoryItemPrefab = new GameObject("InventoryItem", typeof(BoxCollider), typeof(UI2DSprite), typeof(InventoryGUIItem)) { layer = uiLayer };
        inventoryItemPrefab.GetComponent<BoxCollider>().size = new Vector3(140f, 140f, 1f);
        inventoryItemPrefab.GetComponent<InventoryGUIItem>().addToInventoryScaleCurve = AnimationCurve.EaseInOut(0f, 0f, 0.3f, 1f);
        Resources.Add("Prefabs/InventoryItem", inventoryItemPrefab);
        // It only needs a UIWidget, and InventoryGUI receives it as its dummy item prefab.
        dummyItemPrefab = new GameObject("DummyItem", typeof(UIWidget));
        Resources.Add("Prefabs/DummyItem", dummyItemPrefab);

        items = ScriptableObject.CreateInstance<InventoryDatabase>();
        // Key is the only item given an inspect key, so it is the only one with a description for
        // the inspect GUI.
        items.items.Add(new InventoryItem { nameLocalisationKey = "Key", sprite = Art("Key"), inspectLocalisationKey = "KeyInspect" });
        foreach (var item in new[] { "Candle", "Matches", "LitCandle" })
            items.items.Add(new InventoryItem { nameLocalisationKey = item, sprite = Art(item) });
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
            "RugStep = This rug always squeaks.",
            "DrawerOpen = The drawer opens. A candle and some matches!",
            "DrawerLocked = It's locked.",
            "CandleLit = There, some light.")) { name = "English" };
        // The rule pairs Candle with Matches and yields LitCandle. The conversation has one
        // Bertram line at time 0, which reads CandleLit.
        items.combinations.Add(new InventoryCombine { itemKeyA = "Candle", itemKeyB = "Matches", createdItemKey = "LitCandle",
            onCombineConversation = Conversation(Line("Bertram", 0f, "CandleLit")) });

        // The dialogues are made once here and captured by the scene callbacks, so every load of
        // the room shares the same Dialogue objects.
        var paintingLines = Lines("PaintingLook");
        var paintingAgain = Lines("PaintingLookAgain");
        var keyLines = Lines("KeyPickUp");
        var cupboardLocked = Lines("CupboardLocked");
        var cupboardOpen = Lines("CupboardOpen");
        var rugLine = Lines("RugStep");
        var drawerLocked = Lines("DrawerLocked");
        var drawerOpen = Lines("DrawerOpen");
        // The hall's chain runs in this order: a check that the player came from BertramWifeRoom,
        // a walk to (3, -1), then a rewind event. The array is shared by every load of the Hall.
        var hallStory = new StoryEvent[]
        {
            Event<EnteredFromSceneStoryEvent>(e => e.previousScene = "BertramWifeRoom"),
            Event<WalkStoryEvent>(e => e.destination = new Vector2(3f, -1f)),
            Event<RewindStoryChainStoryEvent>(e => { }),
        };
        // Line gives each sentence two seconds, so the starts at 0, 2 and 4 make the lines follow
        // back to back (0–2, 2–4, 4–6). Conversation sorts them into a Wife timeline with two
        // events and a Bertram timeline with one.
        var greeting = Conversation(
            Line("Wife", 0f, "WifeHello"),
            Line("Bertram", 2f, "BertramReply"),
            Line("Wife", 4f, "WifeKiss"));
        greeting.name = "Greeting";
        // The room's chain runs in this order: wait for the MetWife token, play the greeting,
        // count a Kiss, wait until Visits is at least 2, then count a Day. Each step's event name
        // (the type name set by Event) is what Program prints as the story advances.
        var wifeRoomStory = new StoryEvent[]
        {
            Event<HasTokenConditionStoryEvent>(e => e.token = "MetWife"),
            Event<ConversationStoryEvent>(e => e.conversation = greeting),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Kisses"),
            Event<CounterConditionStoryEvent>(e => { e.counterName = "Visits"; e.condition = CounterConditionStoryEvent.Condition.MoreThanOrEqual; e.amount = 2; }),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Days"),
        };

        // 22050 samples at 44100 Hz gives half a second of mono audio; ChaseAudioContainer files
        // it under "Crash".
        crashClip = AudioClip.Create("Crash", 22050, 1, 44100, false);
        // Only Bad tiles get the moving, animated and noisy parts (see ChaseTilePrefab), so the
        // crate is the obstacle and the orange is the bare pickup.
        cratePrefab = ChaseTilePrefab("Crate", ChaseCollider.CollisionType.Bad);
        orangePrefab = ChaseTilePrefab("Orange", ChaseCollider.CollisionType.Good);
        // Scene names are the keys used by LoadScene, by doors and by ChaseGotoNextSceneOnSuccess,
        // so they must match those strings exactly.
        SceneManager.AddScene("Chase", Chase);
        SceneManager.AddScene("MeatTableScene", MeatTable);
        // The main menu holds only a SaveGameInfoHandler, which Program reaches through its
        // instance to start or continue a game.
        SceneManager.AddScene("MainMenu", () => new GameObject("SaveGameInfoHandler").AddComponent<SaveGameInfoHandler>());
        SceneManager.AddScene("CreditsMenu", () =>
        {
            // The credits need only a main camera and a CreditsGUI with an empty roll transform.
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            new GameObject("Credits").AddComponent<CreditsGUI>().creditsRoll = new GameObject("CreditsRoll").transform;
        });
        SceneManager.AddScene("BertramWifeRoom", () =>
        {
            // Level comes before Core, and Core before any hotspot, because Hotspot looks up the
            // "Interactions" object by name.
            Level();
            Core();
            // The outline is 12 units wide and L-shaped. The strip from y -4 to 0 spans x -6 to 6,
            // while above y 0 only x -6 to 0 is walkable, up to y 2.
            Floor(new Vector2(-6f, -4f), new Vector2(6f, -4f), new Vector2(6f, 0f), new Vector2(0f, 0f), new Vector2(0f, 2f), new Vector2(-6f, 2f));
            // Character tags each root with its own name, which is what the rug trigger and the
            // hall door find Bertram by.
            Character("Bertram", new Vector3(-4f, -3f, 0f));
            // Program's Speaker works out who is talking by matching the subtitle colour, so Wife
            // needs this colour; Bertram keeps the default.
            Character("Wife", new Vector3(-5.5f, -2f, 0f)).dialogueColor = new Color(1f, 0.6f, 0.8f);

            var painting = Hotspot<UseItemInteraction>("Painting", new Vector3(-3f, 3f, 0f));
            // The painting hangs at y 3, above the floor's top edge at y 2. This offset lowers its
            // walk-to point by two units.
            painting.pointToWalkToOffset = new Vector2(0f, -2f);
            painting.interactDialogue = paintingLines;
            painting.furtherInteractDialogue = paintingAgain;

            var key = new GameObject("KeyItem");
            key.transform.position = new Vector3(4f, -2f, 0f);
            // The sprite is shown through a SpriteRenderer. Program checks that renderer's enabled
            // flag to decide whether the key still needs tapping.
            key.AddComponent<SpriteRenderer>().sprite = Art("Key");
            // The guid lets the renderer's state be saved and restored apart from the interaction,
            // whose own guid is "KeyItem".
            key.AddComponent<SpriteStateHandler>().serialisationGuid = "KeyItemSprite";
            // The key's GameObject already exists with its sprite, so the overload that takes an
            // object is used instead of creating a new one.
            var pickUp = Hotspot<PickUpItemInteraction>(key, "KeyItem");
            pickUp.itemNameLocalisationKey = "Key";
            pickUp.dialogue = keyLines;

            // Tapping the door leads to the Hall. The first offset is where Bertram walks before
            // leaving, and the second is his walk-in on arrival.
            Door("RoomDoor", new Vector3(5.5f, -1f, 0f), "Hall", new Vector2(-0.5f, 0f), new Vector2(-2f, 0f));
            // The guid is also the object's name. Program picks the first StoryEventManager not
            // named "RugStory", which in this room is this one.
            Story("WifeRoomStory", wifeRoomStory);

            var cupboard = Hotspot<ModularInteraction>("Cupboard", new Vector3(-1f, 3f, 0f));
            // The cupboard opens only once the MetWife token is held; until then it plays the
            // CupboardLocked dialogue.
            var hello = cupboard.gameObject.AddComponent<HasTokenCondition>();
            hello.token = "MetWife";
            hello.dialogueOnFailure = cupboardLocked;
            // This array is the only condition list the ModularInteraction gets, so the token
            // check is the only gate before OnClickRunDialogue plays CupboardOpen.
            cupboard.conditions = new InteractionCondition[] { hello };
            cupboard.gameObject.AddComponent<OnClickRunDialogue>().dialogue = cupboardOpen;

            var drawer = Hotspot<UseItemInteraction>("Drawer", new Vector3(2f, -3.5f, 0f));
            // Using the Key item on the drawer takes the correct-item path; a plain tap gets
            // DrawerLocked both the first time and later.
            drawer.correctItemKey = "Key";
            drawer.interactDialogue = drawer.furtherInteractDialogue = drawerLocked;
            drawer.correctItemDialogue = drawerOpen;
            // Two give-item results sit on the drawer, one for Candle and one for Matches, so both
            // items are handed over; their keys must exist in the item database.
            drawer.gameObject.AddComponent<GiveItemInteractionresult>().itemKey = "Candle";
            drawer.gameObject.AddComponent<GiveItemInteractionresult>().itemKey = "Matches";

            // The rug is a proximity trigger rather than a hotspot, so it never enters the
            // "Interactions" parent.
            var rug = new GameObject("Rug", typeof(ProximityTrigger)).GetComponent<ProximityTrigger>();
            rug.transform.position = new Vector3(-2f, -1f, 0f);
            // Bertram's root carries the tag "Bertram" because Character sets each tag to the
            // name. Program's floor tap at (-2, -1) lands on the rug's own position.
            rug.tagToTriggerOn = new[] { "Bertram" };
            rug.ActiveState = true;
            // This chain waits for the rug trigger, says RugStep and ends with a rewind event. Its
            // name is the one Program skips when it looks for the level story.
            Story("RugStory",
                Event<ProximityConditionStoryEvent>(e => e.proximityInteraction = rug),
                Event<DialogueStoryEvent>(e => e.dialogue = rugLine),
                Event<RewindStoryChainStoryEvent>(e => { }));
        });
        SceneManager.AddScene("Hall", () =>
        {
            Level();
            Core();
            // The Hall's floor is a plain rectangle from x -6 to 6 and y -3 to 1.
            Floor(new Vector2(-6f, -3f), new Vector2(6f, -3f), new Vector2(6f, 1f), new Vector2(-6f, 1f));
            Character("Bertram", new Vector3(0f, -2f, 0f));
            // The door leads back to BertramWifeRoom, and its scene name matches the previousScene
            // checked by the first event of hallStory.
            Door("HallDoor", new Vector3(-5.5f, 0f, 0f), "BertramWifeRoom", new Vector2(0.5f, -1f), new Vector2(2f, -1f));
            // The hall's own chain is the only story here, so Program's search for a non-rug story
            // finds it.
            Story("HallStory", hallStory);
        });
    }

    /// <summary>The save managers every level holds.</summary>
    public static void Level()
    {
        // Each level gets a fresh SerialisationManager, and Program reads its
        // lastActiveSaveGameKey after quitting.
        new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
        var managers = new GameObject("Managers");
        // Tokens and counters share one "Managers" object, and each one is given a serialisation
        // guid right after it is added.
        managers.AddComponent<TokenManager>().GenerateSerialisationGuid();
        managers.AddComponent<CounterManager>().GenerateSerialisationGuid();
    }

    /// <summary>The camera, the GUI and the managers of characters, taps, dialogue, highlights and the inventory.</summary>
    public static void Core()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // A z of -10 keeps the camera in front of the level objects at z 0.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();

        // the GUI: one pixel a unit under the UI Root, seen by its own camera away from the level
        var uiRoot = new GameObject("UI Root", typeof(UIRoot)) { tag = "UIRoot", layer = uiLayer };
        // A y of 100 keeps the GUI out of the main camera's view of the level.
        uiRoot.transform.position = new Vector3(0f, 100f, 0f);
        // With a scale of 1/360 and the UI camera's orthographic size of 1 (two world units tall),
        // the screen spans 720 GUI units, from y -360 to 360.
        uiRoot.transform.localScale = Vector3.one / 360f;
        var uiCamera = new GameObject("UICamera", typeof(UICamera)) { tag = "UICamera" };
        uiCamera.transform.position = new Vector3(0f, 100f, -10f);
        uiCamera.AddComponent<Camera>().orthographicSize = 1f;
        // Only colliders on layer 5 receive UI events, so level colliders never catch GUI taps.
        uiCamera.GetComponent<UICamera>().eventReceiverMask = 1 << uiLayer;
        var subtitle = UI<UILabel>("Subtitle", uiRoot, 0f, -250f);
        // Program finds the subtitle by this tag on every frame and prints any new text it shows.
        subtitle.gameObject.tag = "Dialogue";
        subtitle.gameObject.AddComponent<UILocalize>();
        // This empty object is the parent that Hotspot finds by name. Without it, GameObject.Find
        // returns null and Hotspot fails.
        new GameObject("Interactions");
        new GameObject("CursorManager").AddComponent<CursorManager>();
        var cursor = UI<GUICursor>("Cursor", uiRoot, 0f, 0f);
        cursor.standardCursor = UI<UI2DSprite>("Standard", cursor.gameObject, 0f, 0f);
        cursor.itemCursorPointer = UI<UI2DSprite>("ItemPointer", cursor.gameObject, 0f, 0f);
        // The item cursor sits 30 units right of and below the pointer.
        cursor.itemCursor = UI<UI2DSprite>("Item", cursor.gameObject, 30f, -30f);

        var pause = UI<PauseMenuController>("PauseMenu", uiRoot, 0f, 0f);
        pause.pausePanel = UI<UIWidget>("PausePanel", pause.gameObject, 0f, 0f).gameObject;
        // The pause panel and the settings start inactive, so nothing of the pause menu shows
        // until it is opened.
        pause.pausePanel.SetActive(false);
        UI<UIWidget>("PuzzleExitButton", pause.gameObject, 600f, 320f);
        pause.settings = UI<SettingsMenuController>("Settings", pause.gameObject, 0f, 0f);
        pause.settings.soundEffectsCheckbox = UI<UI2DSprite>("Sound", pause.settings.gameObject, 0f, 100f);
        pause.settings.musicCheckbox = UI<UI2DSprite>("Music", pause.settings.gameObject, 0f, 0f);
        pause.settings.subtitlesCheckbox = UI<UI2DSprite>("Subtitles", pause.settings.gameObject, 0f, -100f);
        pause.settings.gameObject.SetActive(false);
        // English is the only language supplied, so every UILocalize resolves against that one
        // text asset.
        new GameObject("Localization").AddComponent<Localization>().languages = new[] { english };

        var managers = new GameObject("GameManagers");
        // The guid is generated before the database is added; InventoryManager gets its items
        // through the shared database.
        managers.AddComponent<InventoryManager>().GenerateSerialisationGuid();
        managers.GetComponent<InventoryManager>().databases.Add(items);
        managers.AddComponent<TouchManager>();
        managers.AddComponent<DialogueManager>();
        managers.AddComponent<ConversationTimelineManager>();
        managers.AddComponent<NguiInputDisabler>();
        managers.AddComponent<MusicController>();
        var highlights = managers.AddComponent<HighlightManager>();
        highlights.walkHighlightPrefab = highlightPrefab.GetComponent<TouchPromptCircle>();
        // Interactions whose category name has no entry of their own fall back to "Ring". The Ring
        // entry points at the same circle as the walk highlight.
        highlights.standardHighlightCategoryName = "Ring";
        highlights.highlightCategories.Add(new HighlightManager.HighlightCategory { interactionTypeName = "Ring", highlightPrefab = highlights.walkHighlightPrefab });
        foreach (var fadeIn in new[] { highlights.walkAnimation, highlights.clickAnimation, highlights.hoverAnimation, highlights.showAllAnimation, highlights.hideAllHoverAnimation })
        {
            // The fade-ins raise alpha from 0 to 1 and scale from 1 to 1.5 over 0.3 seconds.
            fadeIn.alphaCurve = AnimationCurve.Linear(0f, 0f, 0.3f, 1f);
            fadeIn.scaleCurve = AnimationCurve.Linear(0f, 1f, 0.3f, 1.5f);
        }
        foreach (var fadeOut in new[] { highlights.hideAllAnimation, highlights.hideAllExitHoverAnimation })
        {
            // The fade-outs run the reverse, alpha from 1 to 0 and scale from 1.5 back to 1, also
            // over 0.3 seconds.
            fadeOut.alphaCurve = AnimationCurve.Linear(0f, 1f, 0.3f, 0f);
            fadeOut.scaleCurve = AnimationCurve.Linear(0f, 1.5f, 0.3f, 1f);
        }
        // Program reads interactiveCharacter from this manager after each scene load to follow
        // Bertram.
        new GameObject("CharacterManager").AddComponent<CharacterManager>();

        // the inventory slides in from the right edge, one 150-pixel slot an item
        var inventory = UI<InventoryGUIPositioner>("InventoryGUI", uiRoot, 640f, -300f).gameObject;
        var slide = UI<Transform>("InventorySlide", inventory, 0f, 0f).gameObject;
        // The grid starts 75 units in, half of its 150-unit cell width.
        var grid = UI<UIGrid>("ItemGrid", slide, 75f, 0f);
        grid.cellWidth = 150f;
        var gui = inventory.AddComponent<InventoryGUI>();
        gui.GenerateSerialisationGuid();
        gui.guiItemPrefab = inventoryItemPrefab.GetComponent<InventoryGUIItem>();
        gui.dummyItemPrefab = dummyItemPrefab;
        // InventoryGUI casts its rays through the UI camera and masks them to the UI layer, the
        // same layer the item prefab sits on.
        gui.uiCamera = uiCamera.GetComponent<UICamera>();
        gui.guiMask = gui.combineMask = 1 << uiLayer;
        // The same ease-in-out curve over 0.4 seconds serves both ordinary and new-item tweens;
        // the out curves are identical.
        gui.tweenCurveIn = gui.tweenCurveInNewItem = AnimationCurve.EaseInOut(0f, 0f, 0.4f, 1f);
        gui.tweenCurveOut = gui.tweenCurveOutNewItem = AnimationCurve.EaseInOut(0f, 0f, 0.4f, 1f);
        gui.hoverHighlight = UI<UI2DSprite>("HoverHighlight", inventory, 0f, 0f);
        gui.inspectGUI = UI<InventoryInspectGUI>("Inspect", uiRoot, 0f, 100f);
        gui.inspectGUI.itemSprite = gui.inspectGUI.gameObject.AddComponent<UI2DSprite>();
        // The description label gets a UILocalize, so the item's inspect key is shown as its
        // English sentence.
        gui.inspectGUI.description = UI<UILabel>("Description", gui.inspectGUI.gameObject, 0f, -100f).gameObject.AddComponent<UILocalize>();
        // At (580, -180) the button lies within the 720-unit screen height. Program opens the
        // inventory by swiping 60 units right from its screen point.
        var button = UI<InventoryButton>("InventoryButton", uiRoot, 580f, -180f);
        button.inventoryGUI = gui;
        // The 100 by 100 collider is what the UI camera hits when the button is tapped or swiped.
        button.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
    }

    /// <summary>A GUI widget at a pixel position under its parent.</summary>
    public static T UI<T>(string name, GameObject parent, float x, float y) where T : Component
    {
        var go = new GameObject(name) { layer = uiLayer };
        // With worldPositionStays false, the child takes on the parent's 1/360 scale, so the x and
        // y that follow are in GUI units.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go.AddComponent<T>();
    }

    /// <summary>The chase: Bertram runs in the middle of three lanes while waves of crates and oranges scroll in.</summary>
    public static void Chase()
    {
        // The chase uses the full level setup so the characters, dialogue and managers exist.
        Level();
        Core();
        new GameObject("ChaseSpeed").AddComponent<ChaseSpeedController>();
        var sounds = new GameObject("ChaseAudio").AddComponent<ChaseAudioContainer>();
        sounds.categories.Add(new ChaseAudioContainer.Category { name = "Crash", clips = { crashClip } });

        // Bertram sits in the middle lane at y 0, Gavin is behind him at y 1.5, and the lanes are
        // at -1.5, 0 and 1.5.
        var bertram = Character("Bertram", new Vector3(-5f, 0f, 0f));
        var gavin = Character("Gavin", new Vector3(-6f, 1.5f, 0f));
        // As a trigger, Bertram's box reports overlaps with the trigger tiles instead of pushing
        // them.
        bertram.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        var mover = bertram.gameObject.AddComponent<ChaseCharacterMover>();
        var hits = bertram.gameObject.AddComponent<ChaseObstacleCollision>();
        bertram.gameObject.AddComponent<ChasePickup>();
        var flash = bertram.gameObject.AddComponent<ChaseSwitchSpritesOnCollision>();
        flash.runRenderer = new GameObject("Run", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        flash.hitRenderer = new GameObject("Hit", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // Only the run sprite shows at the start; the hit sprite begins disabled.
        flash.hitRenderer.enabled = false;
        var whoosh = new GameObject("Whoosh").AddComponent<SoundSource>();
        // 88200 samples at 44100 Hz gives a two-second clip, played on each lane switch.
        whoosh.clip = AudioClip.Create("Whoosh", 88200, 1, 44100, false);
        bertram.gameObject.AddComponent<ChaseSequence.ChaseOnLaneSwitchPlaySound>().soundToTrigger = whoosh;
        new GameObject("Keys").AddComponent<ChaseSequence.ChaseKeyboardInput>().mover = mover;
        // The "Start" category is filled further down by Lines(bertram, "Start", ...), so both
        // sides use that same name.
        bertram.gameObject.AddComponent<ChaseRunDialogueOnStart>().categoryName = "Start";
        var hints = new GameObject("ChaseHint").AddComponent<ChaseHint>();
        hints.mouseHint = new GameObject("MouseHint");
        hints.touchHint = new GameObject("TouchHint");

        var spawner = new GameObject("Waves").AddComponent<ChaseSequence.ChaseWaveSpawner>();
        spawner.spawnPoint = new Vector3(9f, 0f, 0f);
        spawner.waveSpeed = 4f;
        // The crates are added as the first tileset and the oranges as the second, the same order
        // as the marker kinds 0 and 1 in the waves.
        spawner.tilesets.Add(new ChaseSequence.ChaseWaveSpawner.Tileset { tiles = { cratePrefab } });
        spawner.tilesets.Add(new ChaseSequence.ChaseWaveSpawner.Tileset { tiles = { orangePrefab } });
        // Easy wave 0 puts a crate at x 2 in the top lane and an orange at x 6 in the bottom lane;
        // wave 1 mirrors this with a crate at x 3 below and an orange at x 7 above.
        spawner.difficulties.Add(new ChaseSequence.ChaseWaveSpawner.Dificulty { waveDefinitionsParent = Waves("EasyWaves",
            new[] { new Vector3(0, 2f, 1.5f), new Vector3(1, 6f, -1.5f) }, new[] { new Vector3(0, 3f, -1.5f), new Vector3(1, 7f, 1.5f) }) });
        // The hard waves use only kind 0 (crates): one in the middle lane, then two at x 4, in the
        // middle and top lanes.
        spawner.difficulties.Add(new ChaseSequence.ChaseWaveSpawner.Dificulty { waveDefinitionsParent = Waves("HardWaves",
            new[] { new Vector3(0, 2f, 0f) }, new[] { new Vector3(0, 4f, 0f), new Vector3(0, 4f, 1.5f) }) });

        var progress = new GameObject("ChaseProgress").AddComponent<ChaseProgressManager>();
        progress.dodgeDurationThreshold = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        // The curve is linear from 1 at 0 dodges to 3 at 20 dodges, so 10 dodges read 2.
        progress.speedVersusDodgeCount = AnimationCurve.Linear(0f, 1f, 20f, 3f);
        // This falls from 1 with no failed attempts to 0.5 after five; two failed attempts read
        // 0.8.
        progress.failedAttemptsCorelation = AnimationCurve.Linear(0f, 1f, 5f, 0.5f);
        // The two dodge counts, 0 and 14, line up with the two difficulties added above.
        progress.waveDifficultyDodgeChanges.AddRange(new[] { 0, 14 });
        progress.bertramObstacleCollision = hits;
        // Both characters get a "DodgeSuccess" category, each in its own container, pointing to an
        // existing sentence key.
        progress.bertramDialogueContainer = Lines(bertram, "DodgeSuccess", "PaintingLookAgain");
        progress.gavinDialogueContainer = Lines(gavin, "DodgeSuccess", "WifeKiss");
        Lines(bertram, "Start", "KeyPickUp");
        // A successful chase loads the Hall scene.
        progress.gameObject.AddComponent<ChaseGotoNextSceneOnSuccess>().levelToLoad = "Hall";
        progress.gameObject.AddComponent<ChaseGhostSceneFailure>().speedDecrease = AnimationCurve.Linear(0f, 1f, 1f, 0f);
    }

    /// <summary>The meat table toy: pieces on a table and in a trough, levers, a flush, a camera and its picture.</summary>
    public static void MeatTable()
    {
        // The toy builds only its own objects under one root, with no Level or Core. Its GUI
        // therefore hangs from this root, not from a UI Root.
        var root = new GameObject("MeatTable");
        var scene = root.AddComponent<MeatTableScene>();
        var collection = root.AddComponent<MeatTableSpriteCollection>();
        collection.sprites = Array.ConvertAll(new[] { "Steak", "Ham", "Sausage", "Chop" }, Art);
        // Every sprite gets the same three-point triangle, matched to the sprite through its name.
        collection.polygonData = Array.ConvertAll(collection.sprites, s => new SpritePolygonData
            { spriteName = s.name, points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0f, 0.5f) } });
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        camera.transform.SetParent(root.transform);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        scene.game = root.AddComponent<MeatTableGame>();
        Func<string, float, float, GameObject> at = (name, x, y) =>
        {
            var go = new GameObject(name);
            go.transform.SetParent(root.transform);
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        };
        Func<float, float, Sprite[], MeatTablePiecePositioner> place = (x, y, sprites) =>
        {
            var positioner = at("Positioner", x, y).AddComponent<MeatTablePiecePositioner>();
            positioner.validSprites = sprites;
            return positioner;
        };
        // The three table spots accept all four pieces.
        scene.game.tablePositioners = new[] { place(-3f, 0f, collection.sprites), place(0f, 0f, collection.sprites), place(3f, 0f, collection.sprites) };
        // The trough accepts only the third and fourth sprites, Sausage and Chop.
        var troughSprites = new[] { collection.sprites[2], collection.sprites[3] };
        scene.game.troughPositioners = new[] { place(-2f, -3f, troughSprites), place(2f, -3f, troughSprites) };
        foreach (MeatTableSpriteButton.ButtonType type in Enum.GetValues(typeof(MeatTableSpriteButton.ButtonType)))
        {
            // There is one button per enum value in a column at x -7, with y at 3 minus 2 times
            // the value, so values 0, 1 and 2 sit at y 3, 1 and -1.
            var button = at(type.ToString(), -7f, 3f - 2f * (int)type).AddComponent<MeatTableSpriteButton>();
            button.buttonType = type;
            button.gameObject.AddComponent<BoxCollider2D>();
        }
        var flush = at("Flush", 7f, 0f).AddComponent<BoxCollider2D>().gameObject.AddComponent<MeatTableFlush>();
        // The partial flush goes to -0.5 and the full flush to -1.
        flush.partialFlushPosY = -0.5f;
        flush.fullFlushPosY = -1f;
        scene.pictureCreator = root.AddComponent<MeatTablePictureCreator>();

        var ui = scene.pictureUI = UI<MeatTablePictureUI>("PictureUI", root, 0f, 0f);
        ui.game = scene.game;
        ui.pictureCreator = scene.pictureCreator;
        ui.socialManager = new GameObject("SocialManager").AddComponent<SocialManager>();
        ui.picture = UI<UI2DSprite>("Picture", ui.gameObject, 0f, 0f);
        ui.flash = UI<UIWidget>("Flash", ui.gameObject, 0f, 0f);
        ui.statusLabel = UI<UILabel>("Status", ui.gameObject, 0f, -300f);
        ui.sharePopup = UI<Transform>("SharePopup", ui.gameObject, 0f, 0f).gameObject;
        var details = ui.shareDetails = UI<MeatTableShareDetailsUI>("ShareDetails", ui.sharePopup, 0f, 0f);
        details.headerLabel = UI<UILabel>("Header", details.gameObject, 0f, 100f);
        details.messageInput = UI<UIInput>("Message", details.gameObject, 0f, 0f);
        details.messageInput.defaultText = "My inexplicable meat mound";
        details.hashtagToggle = UI<UIToggle>("Hashtag", details.gameObject, 0f, -100f);
        details.hashtagToggleLabel = details.hashtagToggle.gameObject.AddComponent<UILabel>();
        details.gameObject.SetActive(false);
        // The picture UI and its share details start hidden, and so do the instructions below.
        ui.gameObject.SetActive(false);
        scene.instructionsUI = UI<MeatTableInstructionsUI>("Instructions", root, 0f, 0f);
        scene.instructionsUI.game = scene.game;
        scene.instructionsUI.gameObject.SetActive(false);
    }

    static CharacterDialogueContainer Lines(Character character, string category, string key)
    {
        // An existing container is reused, so each call adds one more category to the same
        // component.
        var container = character.GetComponent<CharacterDialogueContainer>() ?? character.gameObject.AddComponent<CharacterDialogueContainer>();
        container.categories.Add(new CharacterDialogueContainer.DialogueCategory { name = category, dialogues = { Lines(key) } });
        return container;
    }

    /// <summary>Wave definitions under one parent: each a list of (tile kind, x, lane y) markers.</summary>
    static Transform Waves(string name, params Vector3[][] waves)
    {
        // Each wave is named after the parent with its index appended, for example EasyWaves0 and
        // EasyWaves1.
        var parent = new GameObject(name).transform;
        for (int w = 0; w < waves.Length; w++)
        {
            var wave = new GameObject(name + w).AddComponent<ChaseWave>();
            wave.length = 20f; // longer than the screen and the spawn offset: off screen before it is dealt again
            wave.transform.SetParent(parent);
            foreach (var marker in waves[w])
            {
                var spot = new GameObject("Marker").AddComponent<ChaseObject>();
                // The marker's x holds the tile kind as a whole number. Its y and z become the
                // marker's local x and lane y, so (0, 2, 1.5) places a kind-0 marker at local
                // position (2, 1.5).
                spot.kind = (int)marker.x;
                spot.transform.SetParent(wave.transform);
                spot.transform.localPosition = new Vector3(marker.y, marker.z, 0f);
            }
        }
        return parent;
    }

    static ChaseTile ChaseTilePrefab(string name, ChaseCollider.CollisionType type)
    {
        var tile = new GameObject(name, typeof(ChaseTile)).GetComponent<ChaseTile>();
        // Tiles are triggers, so they overlap Bertram's trigger box without any physical push.
        tile.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        tile.gameObject.AddComponent<ChaseCollider>().collisionType = type;
        if (type == ChaseCollider.CollisionType.Bad)
        {
            // Bad tiles also move at 0.5, animate and play the Crash sound when hit.
            tile.gameObject.AddComponent<ChaseMovingObstacle>().speed = 0.5f;
            var sprite = new GameObject("Sprite").AddComponent<Animator>();
            // The controller holds a one-second "Default" clip and a half-second "Collided" clip.
            sprite.runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip { name = "Default", length = 1f }, new AnimationClip { name = "Collided", length = 0.5f });
            sprite.transform.SetParent(tile.transform);
            tile.gameObject.AddComponent<ChasePlayAnimationOnCollision>();
            tile.gameObject.AddComponent<ChasePlayAudioOnCollision>().categoryName = "Crash";
        }
        // Both kinds are registered, so they load from "Chase/Crate" and "Chase/Orange".
        Resources.Add("Chase/" + name, tile.gameObject);
        return tile;
    }

    /// <summary>A door to another level: the character walks to it to leave, and walks in from it on arrival.</summary>
    public static EnterOtherSceneInteraction Door(string name, Vector3 position, string otherScene, Vector2 entryPoint, Vector2 walkIn)
    {
        var door = Hotspot<EnterOtherSceneInteraction>(name, position);
        // The name is a scene name passed to the door unchanged, so it must match a registered
        // scene.
        door.otherSceneName = otherScene;
        door.pointToWalkToOffset = entryPoint;
        door.OnEnterSceneWalkToOffset = walkIn;
        return door;
    }

    public static StoryEventManager Story(string guid, params StoryEvent[] events)
    {
        var story = new GameObject(guid).AddComponent<StoryEventManager>();
        // The guid also serves as the object's name, which is how Program tells the rug story
        // apart.
        story.serialisationGuid = guid;
        // The events are added as given, not copied, so a chain built once in Register is shared
        // by every load.
        story.events.AddRange(events);
        return story;
    }

    /// <summary>The walkable area: a polygon on the floor.</summary>
    public static GameObject Floor(params Vector2[] outline)
    {
        var floor = new GameObject("Floor");
        // The floor polygon takes the outline points in the order given.
        floor.AddComponent<PolygonCollider2D>().points = outline;
        floor.AddComponent<PolygonGraphContainer>();
        return floor;
    }

    /// <summary>A character as its prefab holds it: body (Spine), head with its talking sprite.</summary>
    public static Character Character(string name, Vector3 position)
    {
        // The name is both the tag and the serialisation guid, along with name + "Heading" and
        // name + "Body". No two characters in one scene can share a name without sharing these.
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
        // Every character's body uses Bertram's skeleton data.
        body.AddComponent<SkeletonAnimation>().skeletonDataAsset = bertramSkeleton;
        body.AddComponent<SpineBodyAnimator>().serialisationGuid = name + "Body";
        body.AddComponent<MeshStateHandler>();

        var head = new GameObject("Head", typeof(FrontBackHead));
        head.transform.SetParent(root.transform, false);
        var talkSprite = new GameObject("TalkSprite", typeof(SpriteRenderer), typeof(Animator), typeof(Lipsync2DAnimator));
        talkSprite.transform.SetParent(head.transform, false);

        var feet = new GameObject("FootCollider") { tag = "FootCollider" };
        feet.transform.SetParent(root.transform, false);
        // The foot box is 0.5 wide and 0.2 deep, tagged "FootCollider" on its own child object.
        feet.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.2f, 1f);
        return character;
    }

    public static T Hotspot<T>(string name, Vector3 position) where T : Interaction
    {
        var go = new GameObject(name);
        go.transform.position = position;
        // This overload only creates and places the object; all the wiring happens in the overload
        // below.
        return Hotspot<T>(go, name);
    }

    public static T Hotspot<T>(GameObject go, string guid) where T : Interaction
    {
        // The object is found by name, so Core must already have run in this scene.
        go.transform.SetParent(GameObject.Find("Interactions").transform);
        go.AddComponent<BoxCollider2D>();
        var interaction = go.AddComponent<T>();
        interaction.serialisationGuid = guid;
        // Every hotspot makes the character walk over before it acts.
        interaction.walkToBeforeInteracting = true;
        return interaction;
    }

    /// <summary>A conversation: its lines on one timeline per character.</summary>
    public static Conversation Conversation(params KeyValuePair<string, ConversationTimelineEvent>[] lines)
    {
        var conversation = ScriptableObject.CreateInstance<Conversation>();
        foreach (var line in lines)
        {
            // Lines are grouped by character name in the order each name first appears. The
            // greeting's Wife, Bertram, Wife gives two timelines.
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
        // Each line lasts two seconds, so the greeting's starts at 0, 2 and 4 do not overlap.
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
        // It is a 100 by 100 texture, cut whole, with its pivot at the centre.
        var sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static T Event<T>(Action<T> setup) where T : StoryEvent
    {
        var storyEvent = ScriptableObject.CreateInstance<T>();
        // The name is set before setup runs, so setup can overwrite it; Program prints this name
        // as the story reaches the event.
        storyEvent.name = typeof(T).Name;
        setup(storyEvent);
        return storyEvent;
    }
}

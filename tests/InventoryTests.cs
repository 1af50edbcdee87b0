/*
 * Drives the inventory screen, item combining, inventory story events, the pause settings, the
 * credits scene and the GUI cursor with simulated pointer input and stepped frames, then checks
 * scene objects, subtitles and saved preferences. Play stages a level and caches the inventory GUI
 * and UI camera. It also seeds the first item database with three items, one valid combination,
 * one wrong-combination reply and a default failure line. The helpers Screen, Item, Click, Drag
 * and Give all depend on Play having run first. Each simulated press or release is followed by its
 * own frames, so components see them on separate updates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The inventory screen, dead-head assembly, inventory story events, settings, credits and cursor, used with the pointer.</summary>
public class InventoryTests : StageTest
{
    InventoryGUI gui;
    /// <summary>
    /// Used by Screen to turn positions under the UI root into pointer coordinates.
    /// </summary>
    Camera uiCamera;

    /// <summary>
    /// build, when given, supplies the story events for Stage; null is passed straight through. The
    /// database is edited after Stage so the running InventoryManager sees the new entries, and the
    /// half second at the end lets the level settle before any input.
    /// </summary>
    void Play(System.Func<StoryEvent[]> build = null)
    {
        Stage(build);
        gui = InventoryGUI.instance;
        uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        // Key is not added here; tests give it by name, so the manager must already know it.
        var items = InventoryManager.instance.databases[0];
        foreach (var name in new[] { "Coin", "Vase", "Lamp" })
            items.items.Add(new InventoryItem { nameLocalisationKey = name, sprite = Scenes.Art(name) });
        // Key with Coin yields Lamp and plays a one-line conversation, which the combining test
        // reads back as a subtitle.
        items.combinations.Add(new InventoryCombine { itemKeyA = "Key", itemKeyB = "Coin", createdItemKey = "Lamp", onCombineConversation = Scenes.Conversation(Scenes.Line("Bertram", 0f, "KeyPickUp")) });
        // Vase with Lamp gets this reply instead of the default one. The test drags them in both
        // orders and expects the same line, so the mapping matches either order.
        items.wrongCombinations.Add(new InventoryWrongCombineMapping { itemKeyA = "Vase", itemKeyB = "Lamp", conversation = Scenes.Conversation(Scenes.Line("Bertram", 0f, "WifeKiss")) });
        // Fallback line for any pair with neither a combination nor a wrong-combination mapping,
        // such as Key dropped on Vase.
        InventoryManager.instance.combineFailedDefaultDialogue = Scenes.Lines("PaintingLookAgain");
        Engine.Seconds(0.5f);
    }

    Vector3 Screen(Transform t) { return uiCamera.WorldToScreenPoint(t.position); }

    /// <summary>
    /// Returns null when no cell of that name is in the grid, which the tests use to check what
    /// each character's inventory shows.
    /// </summary>
    GameObject Item(string name) { return GameObject.Find("UI Root/InventoryGUI/InventorySlide/ItemGrid/" + name); }

    /// <summary>
    /// Button 0 is the primary button and 1 the secondary, which the tests use to clear the
    /// selection.
    /// </summary>
    void Click(Transform t, int button = 0)
    {
        Input.SetMouse(Screen(t), true, button);
        Engine.Frame();
        Input.SetMouse(Screen(t), false, button);
        Engine.Frame();
    }

    /// <summary>
    /// Moves in ten equal steps with the button held, one frame per step; a 60-pixel drag advances
    /// 6 pixels a step. Two frames after release let drop handling finish.
    /// </summary>
    void Drag(Vector3 from, Vector3 to)
    {
        Input.SetMouse(from, true);
        Engine.Frame();
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
            Engine.Frame();
        }
        Input.SetMouse(to, false);
        Engine.Frames(2);
    }

    void Give(params string[] items)
    {
        // Each item is added with false as the second argument, and the frame afterwards lets the
        // grid show the new cells.
        foreach (var item in items) InventoryManager.instance.AddItemByName(item, false);
        Engine.Frame();
    }

    [Fact]
    public void TheInventoryOpensListsSelectsInspectsAndFollowsTheCharacter()
    {
        Play();
        Give("Key", "Coin");
        Assert.NotNull(Item("Key"));
        Assert.NotNull(Item("Coin"));
        var button = GameObject.Find("UI Root/InventoryButton").transform;
        // The panel is opened by dragging the inventory button 60 pixels sideways, not by tapping
        // it.
        Drag(Screen(button), Screen(button) + new Vector3(60f, 0f, 0f));
        Assert.True(gui.Opened);
        Engine.Seconds(1f);
        // After a second the slide rests at x -300, checked to one decimal place. The character
        // has stayed at the origin.
        Assert.Equal(-300f, GameObject.Find("UI Root/InventoryGUI/InventorySlide").transform.localPosition.x, 1);
        Assert.Equal(Vector2.zero, bertram.transform.GetPosition2D());

        // The first click selects the item and shows its sprite on the item cursor. A second click
        // on the same item opens it in the inspect view, and a right click clears the selection.
        Click(Item("Key").transform);
        Assert.True(InventoryManager.instance.IsItemSelected("Key"));
        var cursor = Object.FindObjectOfType<GUICursor>();
        Assert.True(cursor.itemCursor.enabled && !cursor.standardCursor.enabled);
        Assert.Equal("Key", cursor.itemCursor.sprite2D.name);
        Click(Item("Key").transform);
        Assert.Equal("Key", gui.inspectGUI.CurrentItem.nameLocalisationKey);
        Assert.Equal("A small brass key.", gui.inspectGUI.description.GetComponent<UILabel>().text);
        Click(Item("Key").transform, 1);
        Assert.Null(InventoryManager.instance.selectedItem);
        Assert.True(cursor.standardCursor.enabled);

        // While the GUI is hidden, OpenInventory leaves it closed.
        gui.CloseInventory();
        gui.SetVisible(false);
        gui.OpenInventory();
        Assert.False(gui.Opened);
        gui.SetVisible(true);
        // A dead-head prefab is set before the AAAADeadHead item is given; the last assertion
        // expects exactly one cell with that name.
        gui.deadHeadItem = new GameObject("HeadPrefab").AddComponent<InventoryGUIDeadHeadItem>();
        InventoryManager.instance.databases[0].items.Add(new InventoryItem { nameLocalisationKey = "AAAADeadHead", sprite = Scenes.Art("Head") });
        Give("AAAADeadHead");

        // Switching to gavin shows none of bertram's cells, the dead-head cell included; switching
        // back brings them back.
        CharacterManager.instance.SetInteractiveCharacter(gavin, false);
        Engine.Frame();
        Assert.Null(Item("Key"));
        Assert.Null(Item("AAAADeadHead"));
        CharacterManager.instance.SetInteractiveCharacter(bertram, false);
        Engine.Frame();
        Assert.NotNull(Item("Coin"));
        Assert.Single(Item("Coin").transform.parent.Cast<Transform>(), t => t.name == "AAAADeadHead");
    }

    [Fact]
    public void DraggingOneItemOntoAnotherCombinesThemOrGetsAReply()
    {
        Play();
        Give("Key", "Coin", "Vase");
        gui.OpenInventory();
        Engine.Seconds(1f);
        Drag(Screen(Item("Key").transform), Screen(Item("Coin").transform));
        Engine.Frame();
        // Key and Coin are consumed, and Lamp is appended after the remaining Vase.
        Assert.Equal(new[] { "Vase", "Lamp" }, InventoryManager.instance.currentInventory.items.Select(i => i.nameLocalisationKey));
        Assert.Equal("A key! I'll take that.", Subtitle.text);
        // Waiting three seconds lets each conversation finish before the next drag.
        Engine.Seconds(3f);
        Assert.NotNull(Item("Lamp"));

        Drag(Screen(Item("Vase").transform), Screen(Item("Lamp").transform));
        Engine.Frame();
        Assert.Equal("Come here, you old fool.", Subtitle.text);
        Engine.Seconds(3f);
        Drag(Screen(Item("Lamp").transform), Screen(Item("Vase").transform));
        Engine.Frame();
        Assert.Equal("Come here, you old fool.", Subtitle.text);
        Engine.Seconds(3f);
        // Key on Vase has no mapping, so the default line plays and nothing is consumed: Vase,
        // Lamp and Key remain.
        Give("Key");
        Drag(Screen(Item("Key").transform), Screen(Item("Vase").transform));
        Engine.Frame();
        Assert.Equal("Still her.", Subtitle.text);
        Assert.Equal(3, InventoryManager.instance.currentInventory.items.Count);
    }

    [Fact]
    public void DeadHeadPartsDraggedOntoMountPointsSpeakAndTheRightAssemblyIsRecognised()
    {
        InventoryGUIDeadHeadPanel panel = null;
        DeadHeadInteraction head = null;
        BoxCollider neck = null, crown = null;
        // The callback builds the head panel with a Neck mount at y 0 and a Crown mount 150 above
        // it. Both mounts are tagged triggers, 60 units square, and both parts start hidden until
        // the story gives them.
        Play(() =>
        {
            var uiRoot = GameObject.Find("UI Root");
            panel = Scenes.UI<InventoryGUIDeadHeadPanel>("DeadHead", uiRoot, 0f, 0f);
            panel.panel = Scenes.UI<UIWidget>("Panel", panel.gameObject, 0f, 0f).gameObject;
            panel.takeSound = panel.panel.AddComponent<SoundSource>();
            panel.putSound = Scenes.UI<SoundSource>("Put", panel.gameObject, 0f, 0f);
            panel.putSound.clip = AudioClip.Create("Put", 44100, 1, 44100, false);
            System.Func<string, float, BoxCollider> mount = (name, y) =>
            {
                var point = Scenes.UI<BoxCollider>(name, panel.panel, 200f, y);
                point.gameObject.tag = "DeadHeadMountPoint";
                point.isTrigger = true;
                point.size = new Vector3(60f, 60f, 1f);
                return point;
            };
            neck = mount("Neck", 0f);
            crown = mount("Crown", 150f);
            // Jaw belongs on Neck and Skull on Crown.
            panel.parts = new[] { Part("Jaw", "Neck", -100f), Part("Skull", "Crown", -250f) };
            foreach (var part in panel.parts) { part.transform.SetParent(panel.panel.transform, false); part.gameObject.SetActive(false); }
            head = Spot<DeadHeadInteraction>("Head", 4f, 2f);
            head.incompleteHeadDialogue = Scenes.Lines("PaintingLook");
            // The story waits for the Give token, gives part 0 and then part 1, and then waits for
            // good.
            return new StoryEvent[] { Hold("Give"), E<GiveHeadPartStoryEvent>(e => e.bodyPartIndex = 0), E<GiveHeadPartStoryEvent>(e => e.bodyPartIndex = 1), Hold("Never") };
        });
        // Tapping the head before the parts are given plays the incomplete-head lines and opens
        // the panel.
        Tap(head.transform.position);
        Engine.Frame();
        Assert.Equal("A portrait of my wife. She never liked it.", Subtitle.text);
        Assert.True(panel.panel.activeSelf);
        Engine.Seconds(2.5f);

        TokenManager.instance.AddToken("Give");
        Engine.Frames(2);
        Assert.True(panel.HasAllParts);
        var jaw = panel.parts[0].transform;
        var skull = panel.parts[1].transform;
        // Skull dropped on Neck mounts there, plays its placement line and the put sound, but does
        // not make a correct assembly.
        Drag(Screen(skull), Screen(neck.transform));
        Assert.Equal("Neck", panel.parts[1].MountedTo);
        Assert.Equal("A key! I'll take that.", Subtitle.text);
        Assert.True(panel.putSound.GetComponent<AudioSource>().isPlaying);
        Assert.False(panel.CorrectlyAssembled);
        Engine.Seconds(2.5f);

        // Jaw dropped on the Neck that Skull already holds is left in the Dragged state.
        Drag(Screen(jaw), Screen(neck.transform));
        Assert.Equal("Dragged", panel.parts[0].MountedTo);
        // Moving Jaw aside, then putting Skull on Crown and Jaw on Neck, gives the correct
        // assembly. Closing the panel then activates the head.
        Drag(Screen(jaw), Screen(jaw) + new Vector3(-150f, 0f, 0f));
        Drag(Screen(skull), Screen(crown.transform));
        Drag(Screen(jaw), Screen(neck.transform));
        Assert.True(panel.CorrectlyAssembled);
        Engine.Seconds(2.5f);
        panel.Close();
        Assert.True(head.hasActivated);
    }

    /// <summary>
    /// Builds a part on layer 5 with a 60-unit collider at x. Each of the three mount names,
    /// Dragged included, gets its own sprite and the same placement line, while correctMappings
    /// names only the one right mount.
    /// </summary>
    static DeadHeadPart Part(string name, string correctMount, float x)
    {
        var go = new GameObject(name, typeof(BoxCollider), typeof(UIPanel)) { layer = 5 };
        go.GetComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
        go.transform.localPosition = new Vector3(x, 0f, 0f);
        var part = go.AddComponent<DeadHeadPart>();
        part.correctMappings = new[] { correctMount };
        part.mappings = new[] { "Dragged", "Neck", "Crown" }.Select(m => new DeadHeadPart.MountSpriteMapping
        {
            mountName = m,
            sprite = go.AddComponent<UI2DSprite>(),
            dialogueOnPlacement = new[] { Scenes.Lines("KeyPickUp") },
        }).ToArray();
        return part;
    }

    /// <summary>
    /// A hotspot that acts where it is, without a walk first, so a tap triggers it at once.
    /// </summary>
    static T Spot<T>(string name, float x, float y) where T : Interaction
    {
        var spot = Scenes.Hotspot<T>(name, new Vector3(x, y, 0f));
        spot.walkToBeforeInteracting = false;
        return spot;
    }

    [Fact]
    public void TheStoryGivesAndPassesItemsWaitsOnThemAndOnTheInventory()
    {
        InventoryGUIDeadHeadPanel panel = null;
        Play(() =>
        {
            // The panel and its single part start hidden, so the final GiveHeadPartStoryEvent has
            // a part to show.
            panel = Scenes.UI<InventoryGUIDeadHeadPanel>("DeadHead", GameObject.Find("UI Root"), 0f, 0f);
            panel.panel = Scenes.UI<UIWidget>("Panel", panel.gameObject, 0f, 0f).gameObject;
            panel.panel.SetActive(false);
            panel.parts = new[] { Part("Jaw", "Neck", 0f) };
            panel.parts[0].gameObject.SetActive(false);
            return new StoryEvent[]
            {
                E<GiveItemStoryEvent>(e => e.itemKey = "Key"),
                E<OwnsItemConditionStoryEvent>(e => e.itemName = "Key"),
                Hold("Pass"),
                E<PassItemStoryEvent>(e => { e.itemKey = "Key"; e.toCharacter = CharacterNames.NamedCharacter.Gavin; }),
                E<DoesNotOwnItemConditionStoryEvent>(e => e.itemName = "Key"),
                E<SuperItemGateStoryEvent>(e => { e.owningCharacter = CharacterNames.NamedCharacter.Gavin; e.haveItems = new[] { "Key", "Coin" }; e.notHaveItems = new[] { "Vase" }; }),
                E<OpenCloseInventoryStoryEvent>(e => e.openClose = OpenCloseInventoryStoryEvent.OpenClose.open),
                E<InventoryInteractionConditionStoryEvent>(e => e.interactionType = InventoryInteractionConditionStoryEvent.InteractionType.Close),
                E<InventorySelectItemConditionEvent>(e => { }),
                E<GiveHeadPartStoryEvent>(e => e.bodyPartIndex = 0),
                Hold("Never"),
            };
        });
        // The chain is at index 2, Hold("Pass"), so the give and the ownership check already ran
        // during staging.
        Assert.Equal(2, chain.currentIndex);
        Engine.Seconds(1.5f);
        TokenManager.instance.AddToken("Pass");
        Engine.Frames(2);
        // After Pass, the key goes to Gavin and the does-not-own check passes. The chain then
        // stops at index 5, the gate that needs Gavin to hold Key and Coin but not Vase.
        Assert.Equal(5, chain.currentIndex);
        Assert.True(InventoryManager.instance.IsItemOwnedByCharacter("Key", "Gavin"));
        InventoryManager.instance.AddItemByName("Coin", "Gavin", false);
        Engine.Frame();
        // Giving Coin to Gavin opens the gate. The inventory is then opened, and the chain waits
        // at 7 for a close.
        Assert.Equal(7, chain.currentIndex);
        Assert.True(gui.Opened);
        gui.CloseInventory();
        Engine.Frames(2);
        // Closing moves the chain to 8, which waits for an item selection. Clicking Vase satisfies
        // it, the head part is given, and the chain reaches the final hold at 10.
        Assert.Equal(8, chain.currentIndex);
        Give("Vase");
        Click(Item("Vase").transform);
        Engine.Frame();
        Assert.Equal(10, chain.currentIndex);
        Assert.True(panel.panel.activeSelf && panel.HasBodyPart(0));
    }

    [Fact]
    public void TheSettingsToggleSoundMusicAndSubtitlesRememberThemAndLeadBackOrToTheCredits()
    {
        Play();
        var pause = GameObject.Find("UI Root/PauseMenu").GetComponent<PauseMenuController>();
        // Opening the pause menu sets the time scale to 0, and subtitles start enabled.
        pause.Open();
        Assert.Equal(0f, Time.timeScale);
        pause.ShowSettings();
        Engine.Frame();
        var settings = pause.settings;
        Assert.Equal(1, PlayerPrefs.GetInt("SubtitlesEnabled"));
        Assert.True(settings.subtitlesCheckbox.enabled && settings.musicCheckbox.enabled && settings.soundEffectsCheckbox.enabled);

        // Each button flips its setting once. The new values are written to PlayerPrefs and
        // applied at once to the dialogue audio source and the subtitle.
        settings.SoundEffectsButtonPressed();
        settings.MusicButtonPressed();
        settings.SubtitlesButtonPressed();
        Engine.Frame();
        Assert.Equal(0f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
        Assert.Equal(0f, DialogueManager.instance.GetComponent<AudioSource>().volume);
        Assert.False(Subtitle.enabled);
        Assert.False(settings.subtitlesCheckbox.enabled);

        // Back returns to the pause panel and hides settings, and closing the menu restores a time
        // scale of 1.
        settings.BackButtonPressed();
        Assert.True(pause.pausePanel.activeSelf);
        Assert.False(settings.gameObject.activeSelf);
        pause.Close();
        Assert.Equal(1f, Time.timeScale);

        // The engine is torn down and rebuilt so the checks below show the choices coming back
        // from PlayerPrefs.
        Engine.Quit();
        Engine.Reset();
        Scenes.Register();
        Play();
        Assert.Equal(0f, DialogueManager.instance.GetComponent<AudioSource>().volume);
        Assert.False(Subtitle.enabled);
        // A token added before going to the credits is expected in the default save, so leaving
        // through the credits saves the game and unpauses it.
        TokenManager.instance.AddToken("Saved");
        pause = GameObject.Find("UI Root/PauseMenu").GetComponent<PauseMenuController>();
        pause.Open();
        pause.ShowSettings();
        Engine.Frame();
        pause.settings.CreditsButtonPressed();
        Engine.Frames(2);
        Assert.Equal("CreditsMenu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Saved", PlayerPrefs.GetString("saveGameDefault"));
    }

    [Fact]
    public void TheCreditsRollToTheMainMenuATapSkipsThemAndTheEndOfTheGameWipesTheSlot()
    {
        SceneManager.LoadScene("CreditsMenu");
        Engine.Frames(2);
        var roll = GameObject.Find("CreditsRoll").transform;
        Engine.Seconds(1f);
        // Loading the credits directly, the roll rises about 30 units in the first second, and a
        // tap skips to the main menu.
        Assert.InRange(roll.localPosition.y, 25f, 35f);
        Tap(Vector2.zero);
        Engine.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // With slot 1 reset, the ending token set and a newspaper message persisted, a high scroll
        // speed finishes the credits within three seconds. The game then returns to the main menu
        // with slot 1 and the default save both empty.
        SaveGameInfoHandler.instance.ResetAndLoadNewGame(1);
        Engine.Frames(2);
        TokenManager.instance.AddToken("Ending");
        new GameObject("Newspaper").AddComponent<ShowNewspaperMessage>().Persist();
        Object.Destroy(SaveGameInfoHandler.instance.gameObject);
        LevelLoadManager.LoadLevel("CreditsMenu");
        Engine.Frames(2);
        Object.FindObjectOfType<CreditsGUI>().scrollSpeed = 3000f;
        Engine.Seconds(3f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("", PlayerPrefs.GetString("UnusedSaveGame1"));
        Assert.False(SaveGameInfoHandler.HasDefaultSaveGame());
    }

    [Fact]
    public void TheCursorFollowsThePointerShowsTheItemAndGrowsOverHotspots()
    {
        Play(() => { Spot<SpeakInteraction>("Parrot", 4f, 2f); return null; });
        var cursor = Object.FindObjectOfType<GUICursor>();
        // The system cursor is hidden, and the GUI cursor follows the pointer's UI-world position
        // to within 0.01.
        Assert.False(Cursor.visible);
        Input.SetMouse(new Vector2(100f, 100f), false);
        Engine.Frame();
        Assert.True(Vector2.Distance(uiCamera.ScreenToWorldPoint(new Vector3(100f, 100f, 0f)), cursor.transform.position) < 0.01f);

        Give("Key");
        // Selecting an item puts its sprite on the cursor. Hovering over the hotspot at (4, 2)
        // scales the item cursor to 1.15 within half a second.
        InventoryManager.instance.SelectItem("Key");
        Assert.Equal("Key", cursor.itemCursor.sprite2D.name);
        Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(4f, 2f, 0f)), false);
        Engine.Seconds(0.5f);
        Assert.Equal(1.15f, cursor.itemCursor.transform.localScale.x, 2);
    }
}

using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does Unity's part. Loads the main menu, starts a new game in slot 0 (or continues the saved one),
/// and plays in the first level: taps the painting (Bertram walks over and looks at it), the key (he picks it up)
/// and the floor; gives a story token and counts a visit; then goes through the door into the hall, where the story
/// walks him in; then quits, which saves. Run it again to continue (from the hall, back through its door).
/// </summary>
public static class Program
{
    static StoryEventManager story;
    static int storyIndex = -2;
    static Character bertram;
    static bool walking;
    static string subtitle = "";

    public static void Main()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();

        if (SaveGameInfoHandler.HasDefaultSaveGame())
        {
            Console.WriteLine("Main menu: continuing save game " + PlayerPrefs.GetString(SaveGameInfoHandler.currentSaveGameInfoNameKey));
            SaveGameInfoHandler.instance.LoadCurrentGame();
        }
        else
        {
            Console.WriteLine("Main menu: new game in slot 0");
            SaveGameInfoHandler.instance.ResetAndLoadNewGame(0);
        }
        Enter();

        if (Application.loadedLevelName == "Hall")
        {
            Run(60);
            Tap("the hall's door", GameObject.Find("HallDoor").transform.position, 0f);
            Enter();
        }
        var tokens = TokenManager.instance;
        var counters = CounterManager.instance;
        Console.WriteLine("Restored: token MetWife " + (tokens.HasToken("MetWife") ? "held" : "not held") + ", counter Visits = " + counters.GetCounterAmount("Visits") + ", Bertram carries " + Carried());
        Run(60);

        Tap("the painting", GameObject.Find("Painting").transform.position, 8f);
        if (GameObject.Find("KeyItem").GetComponent<SpriteRenderer>().enabled)
            Tap("the key", GameObject.Find("KeyItem").transform.position, 8f);
        Tap("the cupboard", GameObject.Find("Cupboard").transform.position, 3f);
        Tap("the floor", new Vector2(-2f, -1f), 5f);
        Console.WriteLine("Bertram carries " + Carried());
        if (InventoryManager.instance.IsItemOwnedByCharacter("Key", "Bertram"))
        {
            Console.WriteLine("Swipe the inventory open");
            Swipe(UI("InventoryButton"), UI("InventoryButton") + new Vector3(60f, 0f, 0f));
            Run(60);
            Console.WriteLine("Inventory " + (InventoryGUI.instance.Opened ? "open" : "closed") + ", showing " + string.Join(", ", GameObject.Find("UI Root/InventoryGUI/InventorySlide/ItemGrid").transform.Cast<Transform>().Select(t => t.name)));
            Swipe(UI("InventoryGUI/InventorySlide/ItemGrid/Key"), UI("InventoryGUI/InventorySlide/ItemGrid/Key"));
            Console.WriteLine("Selected " + InventoryManager.instance.selectedItem.nameLocalisationKey);
            Tap("the drawer with the key", GameObject.Find("Drawer").transform.position, 6f);
            Console.WriteLine("Bertram carries " + Carried());
            InventoryGUI.instance.OpenInventory();
            Run(60);
            Console.WriteLine("Drag the candle onto the matches");
            Swipe(UI("InventoryGUI/InventorySlide/ItemGrid/Candle"), UI("InventoryGUI/InventorySlide/ItemGrid/Matches"));
            Run(Mathf.CeilToInt(4f / Engine.timeStep));
            Console.WriteLine("Bertram carries " + Carried());
        }

        if (!tokens.HasToken("MetWife"))
        {
            Console.WriteLine("Giving token MetWife");
            tokens.AddToken("MetWife");
        }
        Run(Mathf.CeilToInt(7f / Engine.timeStep));
        Tap("the cupboard", GameObject.Find("Cupboard").transform.position, 3f);
        counters.UpdateCounter("Visits");
        Console.WriteLine("Counter Visits updated to " + counters.GetCounterAmount("Visits"));
        Run(60);
        Console.WriteLine("Counters: Kisses = " + counters.GetCounterAmount("Kisses") + ", Days = " + counters.GetCounterAmount("Days"));

        Tap("the door", GameObject.Find("RoomDoor").transform.position, 0f);
        Enter();

        Engine.Quit();
        Console.WriteLine("Quit: game saved in " + PlayerPrefs.GetString(SerialisationManager.lastActiveSaveGameKey) + " (" + Application.persistentDataPath + ")");
    }

    /// <summary>After a door: the new level's character and story, and time to walk in.</summary>
    static void Enter()
    {
        Run(1);
        Console.WriteLine("Scene loaded: " + Application.loadedLevelName);
        bertram = CharacterManager.instance.interactiveCharacter;
        story = UnityEngine.Object.FindObjectsOfType<StoryEventManager>().First(s => s.name != "RugStory");
        storyIndex = -2;
        Run(2);
        Console.WriteLine("Bertram is at " + bertram.transform.GetPosition2D());
        Run(300);
    }

    /// <summary>Who is speaking: each character's subtitles have their own colour.</summary>
    static string Speaker(Color subtitleColour)
    {
        var speaker = UnityEngine.Object.FindObjectsOfType<Character>().FirstOrDefault(c => c.dialogueColor == subtitleColour);
        return speaker != null ? speaker.name : "Someone";
    }

    static string Carried()
    {
        var items = InventoryManager.instance.currentInventory.items.Select(i => i.nameLocalisationKey).ToArray();
        return items.Length == 0 ? "nothing" : string.Join(", ", items);
    }

    /// <summary>A tap as the player makes it: press and release over the point, then time to play it out.</summary>
    static void Tap(string what, Vector2 world, float seconds)
    {
        Console.WriteLine("Tap on " + what + " at " + world);
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Input.SetMouse(screen, true);
        Run(1);
        Input.SetMouse(screen, false);
        Run(1 + Mathf.CeilToInt(seconds / Engine.timeStep));
    }

    /// <summary>Where a GUI widget under the UI Root is on the screen.</summary>
    static Vector3 UI(string path)
    {
        var uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        return uiCamera.WorldToScreenPoint(GameObject.Find("UI Root/" + path).transform.position);
    }

    /// <summary>Press, move the pointer over ten frames, release: a tap when the points are the same.</summary>
    static void Swipe(Vector3 from, Vector3 to)
    {
        Input.SetMouse(from, true);
        Run(1);
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
            Run(1);
        }
        Input.SetMouse(to, false);
        Run(2);
    }

    /// <summary>Runs frames, printing what the game does: walks, subtitles, the story's progress.</summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            if (bertram != null && bertram.mover.isMoving != walking)
            {
                walking = bertram.mover.isMoving;
                if (!walking) Console.WriteLine("Bertram walked to " + bertram.transform.GetPosition2D());
            }
            var label = GameObject.FindGameObjectWithTag("Dialogue");
            string text = label != null ? label.GetComponent<UILabel>().text : "";
            if (text != subtitle && text != "") Console.WriteLine(Speaker(label.GetComponent<UILabel>().color) + " says: \"" + text + "\"");
            subtitle = text;
            if (story == null || story.currentIndex == storyIndex && !story.finished) continue;
            storyIndex = story.currentIndex;
            Console.WriteLine(story.finished
                ? "Story: finished"
                : "Story: at event " + storyIndex + ", " + story.currentEvent.name + " (" + story.currentEvent.description + ")");
            if (story.finished) story = null;
        }
    }
}

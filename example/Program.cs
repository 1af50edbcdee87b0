using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does Unity's part. Loads the main menu, starts a new game in slot 0 (or continues the saved one),
/// plays a little in the first level, whose story waits on a token and then on a second visit, and quits,
/// which saves. Run it again to continue where it left off.
/// </summary>
public static class Program
{
    static StoryEventManager story;
    static int storyIndex = -2;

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
        Run(2);
        Console.WriteLine("Scene loaded: " + Application.loadedLevelName);

        var tokens = TokenManager.instance;
        var counters = CounterManager.instance;
        Console.WriteLine("Restored: token MetWife " + (tokens.HasToken("MetWife") ? "held" : "not held") + ", counter Visits = " + counters.GetCounterAmount("Visits"));
        story = UnityEngine.Object.FindObjectOfType<StoryEventManager>();
        Run(1);

        if (!tokens.HasToken("MetWife"))
        {
            Console.WriteLine("Giving token MetWife");
            tokens.AddToken("MetWife");
        }
        Run(1);
        counters.UpdateCounter("Visits");
        Console.WriteLine("Counter Visits updated to " + counters.GetCounterAmount("Visits"));
        Run(60);
        Console.WriteLine("Counters: Kisses = " + counters.GetCounterAmount("Kisses") + ", Days = " + counters.GetCounterAmount("Days"));

        Engine.Quit();
        Console.WriteLine("Quit: game saved in " + PlayerPrefs.GetString(SerialisationManager.lastActiveSaveGameKey) + " (" + Application.persistentDataPath + ")");
    }

    /// <summary>Runs frames, printing the story's progress.</summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            if (story == null || story.currentIndex == storyIndex && !story.finished) continue;
            storyIndex = story.currentIndex;
            Console.WriteLine(story.finished
                ? "Story: finished"
                : "Story: at event " + storyIndex + ", " + story.currentEvent.name + " (" + story.currentEvent.description + ")");
            if (story.finished) story = null;
        }
    }
}

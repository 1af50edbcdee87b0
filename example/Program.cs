using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does Unity's part. Loads the main menu, starts a new game in slot 0 (or continues the saved one),
/// plays a little, and quits, which saves. Run it again to continue where it left off.
/// </summary>
public static class Program
{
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
        Engine.Frames(2);
        Console.WriteLine("Scene loaded: " + Application.loadedLevelName);

        var tokens = TokenManager.instance;
        var counters = CounterManager.instance;
        Console.WriteLine("Restored: token MetWife " + (tokens.HasToken("MetWife") ? "held" : "not held") + ", counter Visits = " + counters.GetCounterAmount("Visits"));
        tokens.checkTokenUpdate += () => Console.WriteLine("Token update: MetWife " + (tokens.HasToken("MetWife") ? "held" : "not held"));
        tokens.AddToken("MetWife");
        counters.UpdateCounter("Visits");
        Console.WriteLine("Counter Visits updated to " + counters.GetCounterAmount("Visits"));
        Engine.Seconds(1f);

        Engine.Quit();
        Console.WriteLine("Quit: game saved in " + PlayerPrefs.GetString(SerialisationManager.lastActiveSaveGameKey) + " (" + Application.persistentDataPath + ")");
    }
}

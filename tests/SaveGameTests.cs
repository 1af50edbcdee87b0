/*
 * Tests saving, save slots, story tokens, counters and level loading through the scenes the
 * example registers. Each test starts from a reset engine and empty PlayerPrefs, drives the same
 * singletons the game uses, and steps the engine a frame or two after each load before asserting.
 * Restart quits and rebuilds the engine but leaves PlayerPrefs alone, so it stands for closing and
 * reopening the game: only what was saved survives it. Slots are keyed as UnusedSaveGame plus the
 * slot number, and the key of the game in play is kept in PlayerPrefs under currentSaveGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Saving, save slots, story tokens and counters, level loading: the scenes as the example builds them.</summary>
public class SaveGameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. Engine and
    /// PlayerPrefs are both wiped here so that no scene, singleton or save from an earlier test
    /// leaks into the next one.
    /// </summary>
    public SaveGameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Start();
    }

    /// <summary>
    /// Registers the example scenes, adds a Hall level and opens the main menu, whose frame creates
    /// the save handlers the tests then reach through their instance fields.
    /// </summary>
    static void Start()
    {
        Scenes.Register();
        SceneManager.AddScene("Hall", Scenes.Level);
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
    }

    /// <summary>
    /// Quit and Reset drop every scene and singleton but not PlayerPrefs. A test that calls this
    /// and then finds its state again proves that the state went through the save.
    /// </summary>
    static void Restart()
    {
        Engine.Quit();
        Engine.Reset();
        Start();
    }

    /// <summary>
    /// Starts a fresh game in the given slot; slot 2 becomes the save key UnusedSaveGame2 and opens
    /// BertramWifeRoom, as the next test asserts. The two frames let the new level load.
    /// </summary>
    static void NewGame(int slot)
    {
        SaveGameInfoHandler.instance.ResetAndLoadNewGame(slot);
        Engine.Frames(2);
    }

    /// <summary>
    /// The load request needs the two following frames before the new scene is in place and can be
    /// asserted on.
    /// </summary>
    static void LoadLevel(string level)
    {
        LevelLoadManager.LoadLevel(level);
        Engine.Frames(2);
    }

    [Fact]
    public void SceneStateIsRestoredWhenTheSceneLoadsAgainAndAfterARestart()
    {
        // MetWife is added in the first level, so it has to survive both a scene change (Hall) and
        // a return to BertramWifeRoom, and then a full restart.
        NewGame(0);
        TokenManager.instance.AddToken("MetWife");

        LoadLevel("Hall");
        LoadLevel("BertramWifeRoom");
        Assert.True(TokenManager.instance.HasToken("MetWife"));

        Restart();
        // Continuing after the restart must land in the last level played and still hold the
        // token, so both the level name and the token were saved.
        SaveGameInfoHandler.instance.LoadCurrentGame();
        Engine.Frames(2);
        Assert.Equal("BertramWifeRoom", Application.loadedLevelName);
        Assert.True(TokenManager.instance.HasToken("MetWife"));
    }

    [Fact]
    public void NewGameStartsTheFirstLevelInItsSlotAndContinueLoadsTheLastLevel()
    {
        // PlayerPrefs is empty at the start, so there is no game to continue until NewGame has
        // written one.
        Assert.False(SaveGameInfoHandler.HasDefaultSaveGame());
        NewGame(2);
        Assert.Equal("BertramWifeRoom", Application.loadedLevelName);
        Assert.Equal("UnusedSaveGame2", SerialisationManager.instance.currentSaveGameKey);
        LoadLevel("Hall");
        // With no second argument the counter would go up by 1 (see the Keys counter below); here
        // it is raised by 3 from 0, so 3 is expected after the restart.
        CounterManager.instance.UpdateCounter("Visits", 3);

        Restart();
        Assert.True(SaveGameInfoHandler.HasDefaultSaveGame());
        SaveGameInfoHandler.instance.LoadCurrentGame();
        Engine.Frames(2);
        Assert.Equal("Hall", Application.loadedLevelName);
        Assert.Equal(3, CounterManager.instance.GetCounterAmount("Visits"));
        // Slot 0 still reports BertramWifeRoom as its last level, so the game played in slot 2
        // left slot 0's info untouched.
        Assert.Equal("BertramWifeRoom", SaveGameInfoHandler.instance.saveGameInfos[0].lastLevel);
    }

    [Fact]
    public void LoadingAnotherSlotMidSessionPlaysAndSavesThatSlotAndKeepsTheFirst()
    {
        NewGame(0);
        TokenManager.instance.AddToken("MetWife");
        // Switching to slot 1 mid-session must not carry slot 0's MetWife token over: slot 1
        // starts empty.
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame1");
        Engine.Frames(2);
        Assert.Equal("UnusedSaveGame1", SerialisationManager.instance.currentSaveGameKey);
        Assert.False(TokenManager.instance.HasToken("MetWife"));
        LoadLevel("Hall");
        // Loading a level while slot 1 is in play stores slot 1 as the current save in
        // PlayerPrefs.
        Assert.Equal("UnusedSaveGame1", PlayerPrefs.GetString("currentSaveGame"));
        // Going back to slot 0 restores MetWife, so the token was saved for slot 0 before the
        // switch.
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame0");
        Engine.Frames(2);
        Assert.True(TokenManager.instance.HasToken("MetWife"));
    }

    [Fact]
    public void AResetEmptiesTheSlotInTheNextMenuScene()
    {
        NewGame(1);
        TokenManager.instance.AddToken("MetWife");
        LoadLevel("Hall");

        // as the credits at the end of the game do
        new GameObject("ResetButton").AddComponent<SaveGameResetter>().CreateMessage();
        // The save singletons are destroyed before the menu loads, and the test then reads
        // SaveGameInfoHandler.instance after the load, so the instance it checks is the one the
        // menu scene supplies.
        Object.Destroy(SerialisationManager.instance.gameObject);
        Object.Destroy(SaveGameInfoHandler.instance.gameObject);
        LoadLevel("MainMenu");

        // The menu scene is expected to consume the reset message, which leaves none behind.
        Assert.True(ResetSaveGameMessage.GetMessage() == null);
        Assert.False(SaveGameInfoHandler.HasDefaultSaveGame());
        // The reset clears slot 1's saved data to an empty string, and its info falls back to the
        // first level, BertramWifeRoom.
        Assert.Equal("", PlayerPrefs.GetString("UnusedSaveGame1"));
        Assert.Equal("BertramWifeRoom", SaveGameInfoHandler.instance.saveGameInfos[1].lastLevel);
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame1");
        Engine.Frames(2);
        Assert.False(TokenManager.instance.HasToken("MetWife"));
    }

    [Fact]
    public void TokensAndCountersChangeAndAreSavedAndRestored()
    {
        NewGame(0);
        var tokens = TokenManager.instance;
        int updates = 0;
        // Counts every change notification. Five messages are sent below but only four
        // notifications are expected, so one of them must not raise checkTokenUpdate.
        tokens.checkTokenUpdate += () => updates++;
        var animationEvents = new GameObject("Wife").AddComponent<AnimatorGiveTakeToken>();
        animationEvents.GiveTokens = new[] { "Kissed", "Hugged" };
        animationEvents.TakeTokens = new[] { "Hugged" };
        // GiveTheTokens is sent twice and gives Kissed and Hugged each time; TakeTheTokens then
        // removes Hugged. The end state is Kissed and Waved held and Hugged gone.
        animationEvents.SendMessage("GiveTheTokens");
        animationEvents.SendMessage("GiveTheTokens");
        animationEvents.SendMessage("TakeTheTokens");
        animationEvents.SendMessage("AddToken", "Waved");
        animationEvents.SendMessage("RemoveToken", "Missing");
        Assert.Equal(4, updates);
        Assert.True(tokens.HasToken("Kissed") && tokens.HasToken("Waved") && !tokens.HasToken("Hugged"));

        // Visits is set to 5 and lowered by 2, which gives 3. Keys has no amount, so it goes from
        // 0 to 1. Both values must come back after the restart.
        CounterManager.instance.SetCounter("Visits", 5);
        CounterManager.instance.UpdateCounter("Visits", -2);
        CounterManager.instance.UpdateCounter("Keys");

        Restart();
        SaveGameInfoHandler.instance.LoadCurrentGame();
        Engine.Frames(2);
        Assert.True(TokenManager.instance.HasToken("Kissed") && TokenManager.instance.HasToken("Waved"));
        Assert.False(TokenManager.instance.HasToken("Hugged"));
        Assert.Equal(3, CounterManager.instance.GetCounterAmount("Visits"));
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Keys"));
    }

    [Fact]
    public void LevelLoadingKeepsPersistentObjectsAndTellsTheNewSceneWhereThePlayerCameFrom()
    {
        NewGame(0);
        var lamp = new GameObject("Lamp");
        var radio = new GameObject("Radio");
        Object.DontDestroyOnLoad(radio);
        // The message carries the active character (Gavin), whether a specific door is meant
        // (true), the door (HallDoor) and the previous door (BedroomDoor). The assertions below
        // read these fields back unchanged.
        CameFromSceneMessage.CreateMessage("Gavin", true, "HallDoor", "BedroomDoor");

        // Two loads are asked for in the same frame with no frames between them. The test expects
        // Hall to be the scene that ends up loaded.
        LevelLoadManager.LoadLevel("Hall");
        LevelLoadManager.LoadLevel("MainMenu");
        Engine.Frames(2);

        Assert.Equal("Hall", Application.loadedLevelName);
        // Lamp is an ordinary scene object, so the load destroys it and the Unity null check turns
        // true. Radio was marked DontDestroyOnLoad, so it survives.
        Assert.True(lamp == null);
        Assert.True(radio != null);
        var message = CameFromSceneMessage.GetMessage();
        // sceneName is filled with the level the player left, BertramWifeRoom, and not with the
        // scene named in the message arguments.
        Assert.Equal("BertramWifeRoom", message.sceneName);
        Assert.Equal("HallDoor", message.doorName);
        Assert.True(message.specificDoor);
        Assert.Equal("BedroomDoor", message.previousDoorName);
        Assert.Equal("Gavin", message.activeCharacterName);
    }
}

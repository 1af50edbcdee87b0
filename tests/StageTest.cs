using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A level as the example builds them: Bertram at (0,0), Gavin at (2,0) on a wide floor, and a story chain.</summary>
public abstract class StageTest
{
    protected Character bertram, gavin;
    protected StoryEventManager chain;

    /// <summary>
    /// Every stage test starts from a fresh engine, no prefs and the registered scenes.
    /// </summary>
    protected StageTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
    }

    /// <summary>Builds the stage; build adds the rest and returns the story's events; then it loads.</summary>
    protected void Stage(Func<StoryEvent[]> build = null)
    {
        // The build runs inside the scene, after the characters exist, so its events can refer to
        // bertram and gavin.
        SceneManager.AddScene("Stage", () =>
        {
            Scenes.Level();
            Scenes.Core();
            Scenes.Floor(new Vector2(-8f, -4f), new Vector2(8f, -4f), new Vector2(8f, 4f), new Vector2(-8f, 4f));
            bertram = Scenes.Character("Bertram", Vector3.zero);
            gavin = Scenes.Character("Gavin", new Vector3(2f, 0f, 0f));
            // With no build the chain has no events.
            chain = Scenes.Story("StageStory", build == null ? new StoryEvent[0] : build());
        });
        SceneManager.LoadScene("Stage");
        // Two frames let the stage load and its chain start.
        Engine.Frames(2);
    }

    protected static T E<T>(Action<T> setup) where T : StoryEvent { return Scenes.Event(setup); }

    protected static StoryEvent Hold(string token) { return E<HasTokenConditionStoryEvent>(e => e.token = token); }

    protected static void Until(Func<bool> condition)
    {
        // Gives up after 600 frames. The assert then fails rather than the test running forever.
        for (int i = 0; i < 600 && !condition(); i++) Engine.Frame();
        Assert.True(condition());
    }

    /// <summary>A tap as the player makes it: press and release over the point.</summary>
    protected static void Tap(Vector2 world)
    {
        // The world point is turned into a screen point through the main camera. It is pressed for
        // one frame and released on the next.
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Input.SetMouse(screen, true);
        Engine.Frame();
        Input.SetMouse(screen, false);
        Engine.Frame();
    }

    protected static void TapOn(Component c) { Tap(c.transform.position); }

    /// <summary>Leaves the stage for the hall and comes back, as a player does: the level is saved and loaded again.</summary>
    protected static void Reload()
    {
        // The stage is left, so its state is saved, and loaded again, so it is restored.
        SceneManager.AddScene("Hall", Scenes.Level);
        LevelLoadManager.LoadLevel("Hall");
        Engine.Frames(2);
        LevelLoadManager.LoadLevel("Stage");
        Engine.Frames(3);
    }

    protected static SoundSource Sound(string name, Component parent = null)
    {
        var sound = Add<SoundSource>(name, parent == null ? null : parent.transform);
        // 44100 samples at 44100 Hz is a one-second mono clip.
        sound.clip = AudioClip.Create(name, 44100, 1, 44100, false);
        return sound;
    }

    /// <summary>
    /// The subtitle is the label on the object tagged "Dialogue".
    /// </summary>
    protected static UILabel Subtitle { get { return GameObject.FindGameObjectWithTag("Dialogue").GetComponent<UILabel>(); } }

    protected static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        // The parent is set keeping local values, so the new object sits at the parent's position.
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}

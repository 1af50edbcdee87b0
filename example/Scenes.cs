using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the scene files and assets hold: each scene's objects, built from the game's own classes.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // story events are assets: made once, shared by every load of their level
        var wifeRoomStory = new StoryEvent[]
        {
            Event<HasTokenConditionStoryEvent>(e => e.token = "MetWife"),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Kisses"),
            Event<CounterConditionStoryEvent>(e => { e.counterName = "Visits"; e.condition = CounterConditionStoryEvent.Condition.MoreThanOrEqual; e.amount = 2; }),
            Event<UpdateCounterStoryEvent>(e => e.counterName = "Days"),
        };

        SceneManager.AddScene("MainMenu", () => new GameObject("SaveGameInfoHandler").AddComponent<SaveGameInfoHandler>());
        SceneManager.AddScene("BertramWifeRoom", () =>
        {
            Level();
            var story = new GameObject("WifeRoomStory").AddComponent<StoryEventManager>();
            story.serialisationGuid = "WifeRoomStory";
            story.events.AddRange(wifeRoomStory);
        });
    }

    /// <summary>The managers every level holds.</summary>
    public static void Level()
    {
        new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
        var managers = new GameObject("Managers");
        managers.AddComponent<TokenManager>().GenerateSerialisationGuid();
        managers.AddComponent<CounterManager>().GenerateSerialisationGuid();
    }

    static T Event<T>(System.Action<T> setup) where T : StoryEvent
    {
        var storyEvent = ScriptableObject.CreateInstance<T>();
        storyEvent.name = typeof(T).Name;
        setup(storyEvent);
        return storyEvent;
    }
}

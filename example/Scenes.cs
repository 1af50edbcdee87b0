using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the scene files hold: each scene's objects, built from the game's own classes.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene("MainMenu", () => new GameObject("SaveGameInfoHandler").AddComponent<SaveGameInfoHandler>());
        SceneManager.AddScene("BertramWifeRoom", Level);
    }

    /// <summary>The managers every level holds.</summary>
    public static void Level()
    {
        new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
        var managers = new GameObject("Managers");
        managers.AddComponent<TokenManager>().GenerateSerialisationGuid();
        managers.AddComponent<CounterManager>().GenerateSerialisationGuid();
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Characters walk and talk, hotspots answer taps, items go into the inventory: the example's first level.</summary>
public class CoreTests
{
    Character bertram;

    /// <summary>
    /// xUnit builds a new instance for every test, so each one gets a reset engine, empty
    /// PlayerPrefs and a freshly loaded room.
    /// </summary>
    public CoreTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        SceneManager.AddScene("Hall", Scenes.Level);
        Load("BertramWifeRoom");
        Engine.Seconds(1f);
    }

    /// <summary>
    /// The character is fetched again after every load because the new level brings its own; it
    /// stays null without a CharacterManager.
    /// </summary>
    void Load(string scene)
    {
        LevelLoadManager.LoadLevel(scene);
        Engine.Frames(2);
        bertram = CharacterManager.instance == null ? null : CharacterManager.instance.interactiveCharacter;
    }

    /// <summary>
    /// The frame lets the game read the mouse state before the next change.
    /// </summary>
    static void Press(Vector2 world, bool held)
    {
        Input.SetMouse(Camera.main.WorldToScreenPoint(world), held);
        Engine.Frame();
    }

    static void Tap(Vector2 world)
    {
        Press(world, true);
        Press(world, false);
    }

    /// <summary>
    /// Reads the private currentState field by name, so renaming that field breaks these tests.
    /// </summary>
    static CharacterAnimationState State(Character character)
    {
        var field = typeof(CharacterAnimationController).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance);
        return (CharacterAnimationState)field.GetValue(character.animationController);
    }

    string BodyAnimation { get { return bertram.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).Animation.name; } }

    static string Subtitle { get { return GameObject.FindGameObjectWithTag("Dialogue").GetComponent<UILabel>().text; } }

    [Fact]
    public void ATapOnTheFloorWalksTheCharacterThereRoundTheCorner()
    {
        // The trip from (-4, 1.5) to (4, -1) has to round the floor's corner: every point keeps x
        // or y at or below 0.01, and one point comes within 0.06 of the origin.
        bertram.transform.position = new Vector3(-4f, 1.5f, 0f);
        Tap(new Vector2(4f, -1f));
        Engine.Frame();
        Assert.Equal(CharacterAnimationState.Walking, State(bertram));
        Assert.Equal("Walk_E", BodyAnimation);
        // Heading 2 goes with the Walk_E animation.
        Assert.Equal(2, bertram.characterHeading.heading);

        var path = new List<Vector2>();
        // The 300-frame cap makes a stuck walk fail instead of hanging.
        for (int i = 0; i < 300 && bertram.mover.isMoving; i++)
        {
            Engine.Frame();
            path.Add(bertram.transform.GetPosition2D());
        }
        // One more frame lets the animation drop back to idle.
        Engine.Frame();
        Assert.All(path, p => Assert.True(p.x <= 0.01f || p.y <= 0.01f, "left the floor at " + p));
        Assert.Contains(path, p => Vector2.Distance(p, Vector2.zero) < 0.06f);
        Assert.True(Vector2.Distance(new Vector2(4f, -1f), bertram.transform.GetPosition2D()) < 0.01f);
        Assert.Equal(CharacterAnimationState.Idle, State(bertram));
        Assert.Equal("Idle_E", BodyAnimation);

        Tap(new Vector2(-5f, 1f));
        Engine.Frame();
        Assert.Equal(6, bertram.characterHeading.heading);
        Engine.Seconds(5f);
        Assert.True(Vector2.Distance(new Vector2(-5f, 1f), bertram.transform.GetPosition2D()) < 0.01f);
    }

    [Fact]
    public void ATapOnAHotspotWalksThereAndTheCharacterSaysItsDialogue()
    {
        // A one-second clip mapped to the sentence's key, so the line is voiced.
        var voice = AudioClip.Create("PaintingLook", 44100, 1, 44100, false);
        var voices = ScriptableObject.CreateInstance<DialogueAudioMappingContainer>();
        voices.mappings.Add(new DialogueAudioMappingContainer.Mapping { localisationKey = "PaintingLook", clip = voice });
        DialogueManager.instance.audioContainers.Add(voices);
        int ended = 0;
        DialogueManager.instance.onRunDialogueEnded += () => ended++;

        Tap(GameObject.Find("Painting").transform.position);
        Engine.Seconds(2f);
        Assert.True(Vector2.Distance(new Vector2(-3f, 1f), bertram.transform.GetPosition2D()) < 0.01f);
        Assert.Equal(CharacterAnimationState.Talking, State(bertram));
        Assert.Equal("A portrait of my wife. She never liked it.", Subtitle);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip == voice && s.isPlaying);
        // The dialogue is still running, so the end event must not have fired yet.
        Assert.Equal(0, ended);

        Engine.Seconds(2f);
        Assert.Equal("", Subtitle);
        Assert.Equal(1, ended);
        Assert.Equal(CharacterAnimationState.Idle, State(bertram));
    }

    [Fact]
    public void PickingUpAnItemPutsItInTheInventoryAndTheSaveKeepsIt()
    {
        var key = GameObject.Find("KeyItem");
        Tap(key.transform.position);
        Engine.Seconds(6f);

        Assert.Equal(new[] { "Key" }, InventoryManager.instance.currentInventory.items.Select(i => i.nameLocalisationKey));
        Assert.True(TokenManager.instance.HasToken("ItemKeyAdded"));
        Assert.False(key.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("Key", GameObject.Find("UI Root/InventoryGUI/InventorySlide/ItemGrid/Key").GetComponent<InventoryGUIItem>().item.nameLocalisationKey);

        // Leaving for the Hall and coming back checks that the inventory, the token and the hidden
        // key survive a reload.
        Load("Hall");
        Load("BertramWifeRoom");
        Assert.True(InventoryManager.instance.IsItemOwnedByCharacter("Key", "Bertram"));
        Assert.False(GameObject.Find("KeyItem").GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("UI Root/InventoryGUI/InventorySlide/ItemGrid/Key"));
    }

    [Fact]
    public void TapsAreIgnoredWhileInputIsDisabledAndATapDuringDialogueSkipsTheSentence()
    {
        // Taps are ignored while any disable token is held.
        var token = TouchManager.instance.disabledTokenCounter.AddToken();
        Tap(new Vector2(-4f, 1f));
        Assert.False(bertram.mover.isMoving);
        TouchManager.instance.disabledTokenCounter.RemoveToken(token);

        bertram.RunDialogue(Scenes.Lines("PaintingLook", "PaintingLookAgain"));
        Engine.Frames(2);
        Assert.Equal("A portrait of my wife. She never liked it.", Subtitle);
        Tap(new Vector2(-4f, 1f));
        Engine.Frames(2);
        Assert.Equal("Still her.", Subtitle);
        Assert.False(bertram.mover.isMoving);
    }

    [Fact]
    public void ASecondTapOnAHotspotRunsItWithoutWalking()
    {
        Vector2 start = bertram.transform.GetPosition2D();
        Vector2 painting = GameObject.Find("Painting").transform.position;
        Tap(painting);
        Tap(painting);
        Engine.Frames(2);
        Assert.Equal("A portrait of my wife. She never liked it.", Subtitle);
        // The 0.2 allowance lets the first tap start a step, but the second tap must run the
        // hotspot on the spot.
        Assert.True(Vector2.Distance(start, bertram.transform.GetPosition2D()) < 0.2f);
    }
}

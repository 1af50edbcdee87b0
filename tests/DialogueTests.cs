/*
 * Checks speech in a staged level. Stage builds the level with Gavin's subtitle colour set to
 * green and an optional story chain. Single dialogues, character dialogue containers, timed
 * conversations and story events are then run, and their effects are read from the subtitle, the
 * music volume, highlights, counters and the chain index. Most tests wait 2.5 seconds between
 * lines and treat that as long enough for one line to finish. started and ended count manager
 * events across each whole test, including dialogues the chain itself starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Dialogues, conversations and the story events that run them, in a level built as the example's are.</summary>
public class DialogueTests : StageTest
{
    /// <summary>
    /// started counts dialogue starts hooked in Stage; ended is hooked only by the conversation
    /// test.
    /// </summary>
    int started, ended;

    /// <summary>
    /// Hides the base Stage so Gavin is coloured before any events are built, and with no events
    /// the chain is empty. The handler is attached after base.Stage returns, so only dialogues
    /// started from then on are counted.
    /// </summary>
    new void Stage(System.Func<StoryEvent[]> events = null)
    {
        base.Stage(() =>
        {
            gavin.dialogueColor = Color.green;
            return events == null ? new StoryEvent[0] : events();
        });
        DialogueManager.instance.onRunDialogueStarted += () => started++;
    }

    /// <summary>
    /// Only the first sentence of the looked-up dialogue gets the given mood and duration; any
    /// others keep their own.
    /// </summary>
    static Dialogue Say(string key, DialogueMood mood, float duration)
    {
        var dialogue = Scenes.Lines(key);
        dialogue.sentences[0].mood = mood;
        dialogue.sentences[0].duration = duration;
        return dialogue;
    }

    [Fact]
    public void ADialogueShowsItsSentencesInTheirMoodsDucksTheMusicAndPausesTheGame()
    {
        Stage();
        var music = DialogueManager.instance.GetComponent<AudioSource>();
        // Two one-second sentences, Happy then Sad. Half a second in, the first is shown and
        // Bertram's mouth animates in its mood. Music is lowered to 0.3, and highlights stay off
        // while he talks.
        var dialogue = Say("PaintingLook", DialogueMood.Happy, 1f);
        dialogue.sentences.AddRange(Say("PaintingLookAgain", DialogueMood.Sad, 1f).sentences);
        int callbacks = 0;
        DialogueManager.instance.ShowDialogue(dialogue, bertram, () => callbacks++);
        Engine.Seconds(0.5f);
        var mouth = bertram.transform.Find("Head/TalkSprite").GetComponent<Animator>();
        Assert.Equal("A portrait of my wife. She never liked it.", Subtitle.text);
        Assert.True(Subtitle.enabled);
        Assert.True(mouth.GetCurrentAnimatorStateInfo(0).IsName("PassiveHappy_E"));
        Assert.Equal(0.3f, music.volume);
        HighlightManager.instance.ShowAllInteractHighlights();
        Assert.False(HighlightManager.instance.highlighted);

        // Turning subtitles off mid-dialogue still updates the text to the next sentence but hides
        // the subtitle.
        PlayerPrefs.SetInt("SubtitlesEnabled", 0);
        Engine.Seconds(1f);
        Assert.Equal("Still her.", Subtitle.text);
        Assert.False(Subtitle.enabled);
        Assert.True(mouth.GetCurrentAnimatorStateInfo(0).IsName("PassiveSad_E"));

        // By 2.5 seconds both sentences are over: the callback ran once, music is back to 1 and
        // highlights can show again.
        Engine.Seconds(1f);
        Assert.Equal(1, callbacks);
        Assert.Equal(1f, music.volume);
        HighlightManager.instance.ShowAllInteractHighlights();
        Assert.True(HighlightManager.instance.highlighted);
    }

    [Fact]
    public void DialogueContainersSayTheirLinesInTurnOrAtRandomWithoutRepeating()
    {
        Stage();
        var container = bertram.gameObject.AddComponent<CharacterDialogueContainer>();
        var lines = new CharacterDialogueContainer.DialogueCategory { name = "Lines" };
        foreach (var key in new[] { "PaintingLook", "PaintingLookAgain", "KeyPickUp" }) lines.dialogues.Add(Scenes.Lines(key));
        container.categories.Add(lines);

        var said = new List<string>();
        // Sequential runs go through the three lines in order and wrap back to the first on the
        // fourth.
        for (int i = 0; i < 4; i++)
        {
            container.RunSequentialDialogue("Lines");
            Engine.Frame();
            said.Add(Subtitle.text);
            Engine.Seconds(2.5f);
        }
        Assert.Equal(new[] { "A portrait of my wife. She never liked it.", "Still her.", "A key! I'll take that.", "A portrait of my wife. She never liked it." }, said);

        said.Clear();
        // Eight random runs never pick the same line twice in a row.
        for (int i = 0; i < 8; i++)
        {
            container.RunRandomDialogue("Lines");
            Engine.Frame();
            said.Add(Subtitle.text);
            Engine.Seconds(2.5f);
        }
        for (int i = 1; i < said.Count; i++) Assert.NotEqual(said[i - 1], said[i]);
    }

    [Fact]
    public void AConversationPlaysItsLinesAtTheirTimesAndStopsCleanlyWhenInterrupted()
    {
        Stage();
        var conversations = ConversationTimelineManager.instance;
        int conversationsStarted = 0;
        conversations.onRunConversationStarted += () => conversationsStarted++;
        conversations.onRunConversationEnded += () => ended++;
        // Gavin speaks at 0 s in his green and Bertram at 2 s in white. By 4.5 s the conversation
        // has ended once and its callback has run once.
        var talk = Scenes.Conversation(Scenes.Line("Gavin", 0f, "WifeHello"), Scenes.Line("Bertram", 2f, "BertramReply"));
        int done = 0;
        conversations.RunConversation(talk, () => done++);
        Engine.Seconds(1f);
        Assert.Equal("You're home early, Bertram.", Subtitle.text);
        Assert.Equal(Color.green, Subtitle.color);
        Engine.Seconds(1.5f);
        Assert.Equal("I missed you, dear.", Subtitle.text);
        Assert.Equal(Color.white, Subtitle.color);
        Assert.Equal(0, ended);
        Engine.Seconds(2f);
        Assert.Equal(new[] { 1, 1 }, new[] { ended, done });

        var voices = ScriptableObject.CreateInstance<DialogueAudioMappingContainer>();
        // 441000 samples at 44100 Hz make a ten-second clip, so the voice is still playing when
        // the next conversation cuts in one second later.
        var voice = AudioClip.Create("WifeHello", 441000, 1, 44100, false);
        voices.mappings.Add(new DialogueAudioMappingContainer.Mapping { localisationKey = "WifeHello", clip = voice });
        DialogueManager.instance.audioContainers.Add(voices);
        conversations.RunConversation(talk, () => done++);
        Engine.Seconds(1f);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip == voice && s.isPlaying);
        // Starting an empty conversation interrupts the voiced one: the subtitle clears, the clip
        // stops, and the interrupted conversation counts as ended and runs its callback. The empty
        // one also ends within the frame, taking ended to 3 and done to 2.
        conversations.RunConversation(Scenes.Conversation(), null);
        Engine.Frame();
        Assert.Equal("", Subtitle.text);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.clip == voice && s.isPlaying);
        Assert.Equal(new[] { 3, 2 }, new[] { ended, done });
        // Nothing more is shown afterwards, and exactly three conversations were started.
        Engine.Seconds(3f);
        Assert.Equal("", Subtitle.text);
        Assert.Equal(3, conversationsStarted);
    }

    [Fact]
    public void StoryDialoguesEndTheirEventsWhenTheSpeechEnds()
    {
        // Built outside the chain so the walk-and-talk event can hold both.
        var walk = Scenes.Event<WalkStoryEvent>(e => e.destination = new Vector2(-2f, 0f));
        var talk = Scenes.Event<DialogueStoryEvent>(e => e.dialogue = Scenes.Lines("KeyPickUp"));
        // The conditional event takes its false branch because Bertram has no Key, so its line is
        // PaintingLook. The final token gate is never met, which leaves the chain at index 4 once
        // the walk to (-2, 0) is done.
        Stage(() => new StoryEvent[] {
            Scenes.Event<DialogueStoryEvent>(e => { e.character = gavin; e.dialogue = Scenes.Lines("WifeHello"); }),
            Scenes.Event<ConditionalDialogueStoryEvent>(e =>
            {
                e.advanceCondition = ConditionalDialogueStoryEvent.AdvanceStoryCondition.Item;
                e.conditionName = "Key";
                e.TrueDialogue = Scenes.Event<DialogueStoryEvent>(d => d.dialogue = Scenes.Lines("KeyPickUp"));
                e.FalseDialogue = Scenes.Event<DialogueStoryEvent>(d => d.dialogue = Scenes.Lines("PaintingLook"));
            }),
            Scenes.Event<ConversationStoryEvent>(e => e.conversation = Scenes.Conversation(Scenes.Line("Bertram", 0f, "BertramReply"))),
            Scenes.Event<WalkAndTalkStoryEvent>(e => { e.walkStoryEvent = walk; e.dialogueStoryEvent = talk; }),
            Scenes.Event<HasTokenConditionStoryEvent>(e => e.token = "Never") });
        Engine.Frame();
        Assert.Equal("You're home early, Bertram.", Subtitle.text);
        Assert.Equal(Color.green, Subtitle.color);
        Engine.Seconds(2.5f);
        Assert.Equal(1, chain.currentIndex);
        Assert.Equal("A portrait of my wife. She never liked it.", Subtitle.text);
        Engine.Seconds(2.5f);
        Assert.Equal(2, chain.currentIndex);
        Engine.Seconds(2.5f);
        Assert.Equal(3, chain.currentIndex);
        Assert.Equal("A key! I'll take that.", Subtitle.text);
        Engine.Seconds(2.5f);
        Assert.Equal(4, chain.currentIndex);
        Assert.True(Vector2.Distance(new Vector2(-2f, 0f), bertram.transform.GetPosition2D()) < 0.01f);
    }

    [Fact]
    public void AStoryDialogueThatInterruptedAnotherGoesBackAsItIsSet()
    {
        Stage(() => new StoryEvent[] {
            Scenes.Event<HasTokenConditionStoryEvent>(e => e.token = "Go"),
            Scenes.Event<DialogueStoryEvent>(e => { e.dialogue = Scenes.Lines("KeyPickUp"); e.postInterruptBehaviour = DialogueStoryEvent.PostInterruptBehaviourOption.RewindToPreviousEvent; }),
            Scenes.Event<UpdateCounterStoryEvent>(e => e.counterName = "Said") });
        // Bertram is already talking when the token lets the chain reach its dialogue event, which
        // interrupts him. 2.5 s later the chain still sits at that event with the counter
        // untouched. After another 2.5 s it has finished with the counter at 1, and three
        // dialogues started in all.
        bertram.RunDialogue(Scenes.Lines("PaintingLook"));
        Engine.Frame();
        TokenManager.instance.AddToken("Go");
        Engine.Seconds(2.5f);
        Assert.Equal(1, chain.currentIndex);
        Assert.Equal(0, CounterManager.instance.GetCounterAmount("Said"));
        Engine.Seconds(2.5f);
        Assert.True(chain.finished);
        Assert.Equal(1, CounterManager.instance.GetCounterAmount("Said"));
        Assert.Equal(3, started);
    }
}

/*
 * Drives the chase scene frame by frame and checks it from outside. Each test registers a Chase
 * scene, built by Scenes.Chase plus an optional tweak, and a Hall scene that a won chase loads. It
 * then reads lanes, active waves, pooled tiles, collision effects, trigger zones and the win or
 * fail outcome. The tweak runs inside the scene builder, so settings it changes on the progress
 * manager are in place before the scene's first frames. A test may call Chase more than once, and
 * the last test relies on the failure count surviving from one load to the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The chase as the example builds it: Bertram in the middle lane, waves of crates and oranges.</summary>
public class ChaseTests : StageTest
{
    /// <summary>
    /// Set by Chase after every load, so a second load in the same test points it at the new
    /// scene's mover.
    /// </summary>
    ChaseCharacterMover runner;

    /// <summary>
    /// Two frames pass before the lookup so the loaded objects exist and have started. Calling this
    /// again re-registers both scenes and reloads the chase from scratch.
    /// </summary>
    void Chase(System.Action tweak = null)
    {
        SceneManager.AddScene("Chase", () => { Scenes.Chase(); if (tweak != null) tweak(); });
        SceneManager.AddScene("Hall", Scenes.Level);
        SceneManager.LoadScene("Chase");
        Engine.Frames(2);
        runner = Object.FindObjectOfType<ChaseCharacterMover>();
    }

    /// <summary>
    /// Holds the key for the given frames, releases it, then lets half a second pass, so the
    /// caller's assertions see the runner after the move has finished.
    /// </summary>
    static void Key(KeyCode key, int frames = 2)
    {
        Input.SetKey(key, true);
        Engine.Frames(frames);
        Input.SetKey(key, false);
        Engine.Seconds(0.5f);
    }

    static ChaseProgressManager Progress { get { return ChaseProgressManager.instance; } }

    /// <summary>
    /// Adds the collider before T, so the trigger is already on the object when T is added. Placed
    /// on the runner, the zone overlaps it at the next physics step. The caller sets T's fields
    /// before stepping any frames.
    /// </summary>
    static T Zone<T>(string name, Vector3 at) where T : Component
    {
        var zone = new GameObject(name);
        zone.transform.position = at;
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        return zone.AddComponent<T>();
    }

    [Fact]
    public void TheKeysMoveTheRunnerALaneAtATimeWithinTheEdgesAndASolidObstacleForcesAMove()
    {
        Chase(() => Object.FindObjectOfType<ChaseProgressManager>().waveDifficultyDodgeChanges[1] = 100);
        // The runner starts in the middle lane, 1, and a ten-frame hold of Up still moves it only
        // one lane, to 0 at y 1.5. Lanes are 1.5 apart: lane 0 at 1.5, lane 1 at 0 and lane 2 at
        // -1.5.
        Key(KeyCode.UpArrow, 10);
        Assert.Equal(0, runner.currentLane);
        Assert.Equal(1.5f, runner.transform.position.y, 3);
        Assert.True(GameObject.Find("Whoosh").GetComponent<AudioSource>().isPlaying);
        // Up at lane 0 stays at 0. Three Downs from 0 end at 2, with the last one held at the
        // bottom edge.
        Key(KeyCode.UpArrow);
        Assert.Equal(0, runner.currentLane);
        Key(KeyCode.DownArrow);
        Key(KeyCode.DownArrow);
        Key(KeyCode.DownArrow);
        Assert.Equal(2, runner.currentLane);
        Assert.Equal(-1.5f, runner.transform.position.y, 3);

        // A solid obstacle placed on the runner in lane 2 with moveDirection -1 pushes it to lane
        // 1 within two frames.
        var wall = Zone<ChaseSequence.ChaseSolidObstacle>("Wall", runner.transform.position);
        wall.moveDirection = -1;
        wall.dodgeChange = 2;
        Engine.Frames(2);
        Assert.Equal(1, runner.currentLane);
    }

    [Fact]
    public void WavesAreDealtShuffledFilledWithPooledTilesAndRecycled()
    {
        Chase(() => Object.FindObjectOfType<ChaseProgressManager>().waveDifficultyDodgeChanges[1] = 11);
        System.Func<ChaseWave[]> active = () => Object.FindObjectsOfType<ChaseWave>();
        // At the start exactly one wave is active, and it comes from the EasyWaves parent.
        var first = active().Single();
        Assert.True(first.transform.parent.name == "EasyWaves");
        // Each marker of kind 0 gets a crate tile on its row, level in y and at most 0.1 to its
        // left in x.
        var crate = first.GetComponentsInChildren<ChaseTile>().First(t => t.name.StartsWith("Crate"));
        var marker = first.GetComponentsInChildren<ChaseObject>().First(o => o.kind == 0);
        Assert.Equal(marker.transform.position.y, crate.transform.position.y);
        Assert.InRange(crate.transform.position.x - marker.transform.position.x, -0.1f, 0f);

        var dealt = new System.Collections.Generic.List<ChaseWave> { first };
        // Records each newly active wave that differs from the last recorded one, for up to 900
        // frames or until five are seen, so the list holds the order the waves were dealt in.
        for (int i = 0; i < 900 && dealt.Count < 5; i++)
        {
            Engine.Frame();
            foreach (var wave in active()) if (wave != dealt.Last()) dealt.Add(wave);
        }
        Assert.True(dealt.Count >= 5);
        for (int i = 1; i < dealt.Count; i++) Assert.NotSame(dealt[i - 1], dealt[i]);
        // Passes if the first wave is no longer active, or if it was dealt again later in the
        // list.
        Assert.False(first.gameObject.activeSelf && dealt.LastIndexOf(first) == 0);
        var crates = Object.FindObjectsOfType<ChaseTile>().Where(t => t.name.StartsWith("Crate")).ToArray();
        // Only one to three crate tiles exist in the scene at this point, however many waves have
        // been dealt.
        Assert.InRange(crates.Length, 1, 3);

        // Waits up to 900 frames for a wave from HardWaves to become active.
        for (int i = 0; i < 900 && active().All(w => w.transform.parent.name != "HardWaves"); i++) Engine.Frame();
        Assert.Contains(active(), w => w.transform.parent.name == "HardWaves");
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame(); // a wave is dealt again only once it has left the screen, with its own tiles alone
            Assert.All(active(), w => Assert.Equal(w.GetComponentsInChildren<ChaseObject>().Length, w.GetComponentsInChildren<ChaseTile>().Length));
        }
    }

    [Fact]
    public void ObstaclesStopAnimateSoundFlashAndCostDodgesPickupsAndZonesAnswer()
    {
        bool picked = false, hit = false;
        Chase(() => Object.FindObjectOfType<ChaseProgressManager>().waveDifficultyDodgeChanges[1] = 100);
        ChasePickup.instance.onHitPickup += () => picked = true;
        Object.FindObjectOfType<ChaseObstacleCollision>().OnHitBadCollider += () => hit = true;
        var crate = Object.FindObjectsOfType<ChaseTile>().First(t => t.name.StartsWith("Crate"));
        // Steps into the crate's lane: Up if the crate is above y 0, Down otherwise.
        Key(crate.transform.position.y > 0 ? KeyCode.UpArrow : KeyCode.DownArrow);
        bool cost = false;
        Progress.onDodgeFailed += v => cost = true;
        // Runs until the obstacle collision reports a hit, and the same hit must also raise
        // onDodgeFailed.
        for (int i = 0; i < 600 && !hit; i++) Engine.Frame();
        Assert.True(hit && cost);
        Assert.True(crate.transform.Find("Sprite").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Collided"));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "Crash" && s.isPlaying && s.gameObject.name.StartsWith("AudioPlayer"));
        Assert.True(GameObject.Find("Hit").GetComponent<SpriteRenderer>().enabled);
        // After the hit the crate stops, so its local x is unchanged five frames later.
        float x = crate.transform.localPosition.x;
        Engine.Frames(5);
        Assert.Equal(x, crate.transform.localPosition.x);
        for (int i = 0; i < 900 && !picked; i++) Engine.Frame();
        Assert.True(picked);

        // Four trigger zones tagged for Bertram are laid on the runner. After two frames each has
        // acted: the animator plays Ring, Gavin's line shows, the bell sounds and the sign swaps
        // which object is active.
        var clock = Zone<ChaseTriggerAnimation>("Clock", runner.transform.position);
        clock.tagToTriggerOn = "Bertram";
        clock.spriteAnimator = clock.gameObject.AddComponent<SpriteAnimator>();
        clock.clipToPlay = new AnimationClip { name = "Ring", length = 1f };
        var talk = Zone<ChaseTriggerDialogue>("Talk", runner.transform.position);
        talk.tagToTriggerOn = "Bertram";
        talk.characterName = "Gavin";
        talk.dialogue = Scenes.Lines("BertramReply");
        var bell = Zone<ChaseTriggerSound>("Bell", runner.transform.position);
        bell.tagToTriggerOn = "Bertram";
        bell.soundSource = bell.gameObject.AddComponent<SoundSource>();
        // One second of mono audio: 44100 samples at 44100 Hz.
        bell.soundSource.clip = AudioClip.Create("Bell", 44100, 1, 44100, false);
        var sign = Zone<ChaseOnTriggerChangeSprite>("Sign", runner.transform.position);
        sign.tagToTriggerOn = "Bertram";
        sign.spriteToDisable = new GameObject("Old");
        sign.spriteToEnable = new GameObject("New");
        sign.spriteToEnable.SetActive(false);
        Engine.Frames(2);
        Assert.True(clock.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Ring"));
        Assert.Equal("I missed you, dear.", Subtitle.text);
        Assert.True(bell.GetComponent<AudioSource>().isPlaying);
        Assert.True(sign.spriteToEnable.activeSelf && !sign.spriteToDisable.activeSelf);
    }

    [Fact]
    public void DodgesWinTheChaseAndHitsToZeroFailItForTheNextAttempt()
    {
        Chase(() => Object.FindObjectOfType<ChaseProgressManager>().waveDifficultyDodgeChanges[1] = 100);
        // With mouse input the mouse hint is shown and the touch hint is not.
        Assert.True(GameObject.Find("MouseHint").activeSelf);
        Assert.False(GameObject.Find("ChaseHint").GetComponent<ChaseHint>().touchHint.activeSelf);
        // Timed checks of a winning run: a key line at 0.6 s, dodgeCount 5 and then 8 a second
        // later, speed 1.8, and the Hall scene loaded four seconds after that.
        Engine.Seconds(0.6f);
        Assert.Equal("A key! I'll take that.", Subtitle.text);
        Assert.Equal(5f, Progress.dodgeCount);
        Engine.Seconds(1f);
        Assert.Equal(8f, Progress.dodgeCount);
        Assert.Equal(1.8f, ChaseSpeedController.instance.speed, 2);
        Engine.Seconds(4f);
        Assert.Equal("Hall", Application.loadedLevelName);

        // The second attempt is set up to fail, with one starting dodge and a threshold curve flat
        // at 100 over the whole 0 to 1 range.
        Chase(() =>
        {
            var progress = Object.FindObjectOfType<ChaseProgressManager>();
            progress.startDodgeCount = 1;
            progress.waveDifficultyDodgeChanges[1] = 1;
            progress.dodgeDurationThreshold = AnimationCurve.Linear(0f, 100f, 1f, 100f);
        });
        // Waits for the failure message, which records one failure, and then for the runner to
        // slow to a stop.
        for (int i = 0; i < 900 && ChaseFailureMessage.GetMessage() == null; i++) Engine.Frame();
        Assert.Equal(1, ChaseFailureMessage.GetMessage().timesFailed);
        Engine.Seconds(1.5f);
        Assert.Equal(0f, ChaseSpeedController.instance.speed, 2);

        // A plain reload keeps the failure count at 1 and finds no failure message left over.
        Chase();
        Assert.Equal(1, Progress.TimesFailed);
        Assert.True(ChaseFailureMessage.GetMessage() == null);
    }
}

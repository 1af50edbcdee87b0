/*
 * Exercises the camera, story-driven scene visuals, standalone effects, the cutscene player and
 * character body and idle animation. Each test stages a scene through StageTest: the lambda builds
 * objects and returns the story events to run, or null when none are needed. The test then
 * advances the engine by frames or seconds and checks the result. Hold entries stop the chain
 * until TokenManager receives the matching token. Reload checks which changes are restored. The
 * static helpers here build components and gradients, read the body's Spine track and start walks.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The camera, scene visuals the story switches, effects and the cutscene player.</summary>
public class VisualsTests : StageTest
{
    /// <summary>
    /// Adds the component and gives it a fixed serialisationGuid. Every component whose state is
    /// checked after a Reload in these tests gets its guid this way.
    /// </summary>
    static T Add<T>(GameObject go, string guid) where T : SerialisationBehaviour
    {
        var c = go.AddComponent<T>();
        c.serialisationGuid = guid;
        return c;
    }

    /// <summary>
    /// Builds a gradient from white at 0 to red at 1, with one alpha key of 1. Red stays at 1
    /// across the whole gradient while green and blue fall, so halfway through they are about 0.5.
    /// </summary>
    static Gradient ToRed()
    {
        var gradient = new Gradient();
        gradient.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.red, 1f) }, new[] { new GradientAlphaKey(1f, 0f) });
        return gradient;
    }

    [Fact]
    public void TheStoryPansZoomsAndShakesTheCameraInsideItsBoundsAndThePanAndZoomAreSaved()
    {
        GameObject camera = null;
        Stage(() =>
        {
            camera = GameObject.Find("Main Camera");
            Add<CameraPanner>(camera, "Panner");
            Add<CameraZoomer>(camera, "Zoomer");
            camera.AddComponent<CameraShake>();
            camera.AddComponent<CameraAspectFixation>();
            camera.AddComponent<CameraPosLimiter>();
            // 3.6 is the baseline size. A zoom of 0.5 is expected to give 1.8, and a zoom of 1 to
            // give 3.6 again.
            camera.GetComponent<Camera>().orthographicSize = 3.6f;
            var bounds = Add<BoxCollider2D>("CameraBounds", GameObject.Find("Managers").transform);
            bounds.size = new Vector2(20f, 10f);
            bounds.gameObject.AddComponent<CameraPosLimitBox>();
            // With scaleDownPercent at 1, the Sign's x scale is expected to follow the zoom fully,
            // reaching 0.5 at zoom 0.5.
            var grow = Add<ScaleWithCamera>("Sign");
            grow.scaleDownPercent = 1f;
            // The shake holds at 20 for half a second and then ends. With endImmediadly false the
            // camera is expected to settle back exactly on its start position within a second.
            var shake = new AnimationCurve(new Keyframe(0f, 20f), new Keyframe(0.5f, 20f));
            // Indexes run Pan 0, Zoom hold 1, Zoom 2, Both hold 3, Control 4, Shake hold 5, Shake
            // 6, Never hold 7. The chain is therefore expected to rest at 7 once everything has
            // played.
            return new StoryEvent[]
            {
                E<CameraPanStoryEvent>(e => { e.panTargetPoint = new Vector2(3f, 1f); e.panTime = 0.3f; }),
                Hold("Zoom"),
                E<CameraZoomStoryEvent>(e => { e.targetZoom = 0.5f; e.panTime = 0.3f; }),
                Hold("Both"),
                E<CameraControlStoryEvent>(e => { e.ZoomCamera = e.PanCamera = true; e.zoom = 1f; e.panCoordinates = new Vector2(20f, 0f); e.panTime = 0.3f; }),
                Hold("Shake"),
                E<ShakeCameraStoryEvent>(e => { e.shakeCurve = shake; e.endImmediadly = false; }),
                Hold("Never"),
            };
        });
        var t = camera.transform;
        // After five frames the camera must be partway to x=3, which shows the 0.3 s pan is
        // gradual rather than a jump.
        Engine.Frames(5);
        Assert.True(t.position.x > 0.5f && t.position.x < 3f, "panning smoothly, at " + t.position.x);
        Engine.Seconds(3f);
        Assert.True(Vector2.Distance(new Vector2(3f, 1f), t.position) < 0.01f);

        TokenManager.instance.AddToken("Zoom");
        Engine.Seconds(3f);
        Assert.Equal(1.8f, camera.GetComponent<Camera>().orthographicSize, 2);
        Assert.Equal(0.5f, GameObject.Find("Sign").transform.localScale.x, 2);
        Engine.Seconds(3f);
        Assert.False(camera.GetComponent<CameraZoomer>().isZooming);

        TokenManager.instance.AddToken("Both");
        Engine.Seconds(3f);
        // The target x of 20 lies outside the 20-wide bounds. At size 3.6 and a 16:9 aspect the
        // half-width is 3.6*16/9 = 6.4, so the limiter holds x at 10 - 6.4 = 3.6.
        Assert.Equal(10f - 3.6f * 16f / 9f, t.position.x, 2);
        Assert.Equal(3.6f, camera.GetComponent<Camera>().orthographicSize, 2);

        // The camera is looked up again after Reload, and the clamped pan and restored zoom must
        // still hold.
        Reload();
        camera = GameObject.Find("Main Camera");
        t = camera.transform;
        Assert.Equal(10f - 3.6f * 16f / 9f, t.position.x, 2);
        Assert.Equal(3.6f, camera.GetComponent<Camera>().orthographicSize, 2);
        // A time of 0 is expected to move the camera at once, with no frames advanced.
        camera.GetComponent<CameraPanner>().SetTargetPoint(new Vector2(1f, 1f), 0f);
        Assert.True(Vector2.Distance(new Vector2(1f, 1f), t.position) < 0.01f);

        Vector3 before = t.position;
        TokenManager.instance.AddToken("Shake");
        Engine.Frames(3);
        Assert.NotEqual(before, t.position);
        // The shake may move x and y but must leave z untouched.
        Assert.Equal(before.z, t.position.z);
        Engine.Seconds(1f);
        Assert.Equal(before, t.position);
        Assert.Equal(7, chain.currentIndex);

        // 1024x768 is 4:3, yet the aspect is expected to stay 16:9 because of
        // CameraAspectFixation. Screen is global, so the test sets 1280x720 back afterwards.
        Screen.SetResolution(1024, 768, false);
        Engine.Frame();
        Assert.Equal(16f / 9f, camera.GetComponent<Camera>().aspect, 3);
        Screen.SetResolution(1280, 720, false);
    }

    [Fact]
    public void TheStorySwitchesTintsAndSwapsWhatIsShownAndAReloadKeepsIt()
    {
        SpriteStateHandler lamp = null, candle = null, torch = null;
        ParticleStateHandler smoke = null;
        LineRendererStateHandler rope = null;
        SpriteRenderer picture = null, sky = null, wall = null;
        // Lamp is hidden and then shown again together with Torch, which starts disabled. Candle
        // and Rope end hidden, Smoke plays and Bertram's mesh is hidden. All of these are checked
        // after Reload.
        Sprite newPicture = Scenes.Art("NewPicture");
        Stage(() =>
        {
            lamp = Add<SpriteStateHandler>(Add<SpriteRenderer>("Lamp").gameObject, "Lamp");
            candle = Add<SpriteStateHandler>(Add<SpriteRenderer>("Candle").gameObject, "Candle");
            torch = Add<SpriteStateHandler>(Add<SpriteRenderer>("Torch").gameObject, "Torch");
            torch.GetComponent<SpriteRenderer>().enabled = false;
            smoke = Add<ParticleStateHandler>(Add<ParticleSystem>("Smoke").gameObject, "Smoke");
            rope = Add<LineRendererStateHandler>(Add<LineRenderer>("Rope").gameObject, "Rope");
            picture = Add<SpriteRenderer>("Picture");
            sky = Add<SpriteRenderer>("Sky");
            sky.gameObject.AddComponent<SkySettings>();
            wall = Add<SpriteRenderer>("Wall");
            var body = bertram.GetComponentInChildren<MeshStateHandler>();
            body.serialisationGuid = "BertramMesh";
            return new StoryEvent[]
            {
                E<SetSpriteStateStoryEvent>(e => { e.sprite = lamp; e.enable = false; }),
                E<SetManySpriteStatesStoryEvent>(e => { e.EnableSprites = new[] { torch }; e.DisableSprites = new[] { candle }; }),
                E<SetMultipleSpriteStatesStoryEvent>(e => { e.sprites = new[] { lamp, torch }; e.enable = true; }),
                E<SetParticleStateStoryEvent>(e => e.EnableParticleSystems = new[] { smoke }),
                E<SetLineRendererStatesStoryEvent>(e => e.DisableLines = new[] { rope }),
                E<SetMeshStateStoryEvent>(e => { e.mesh = body; e.enable = false; }),
                E<ChangeSpriteStoryEvent>(e => e.Sprites = new[] { new SpriteToChange { spriteToChange = picture, newSprite = newPicture } }),
                E<SetSkyPropertiesStoryEvent>(e => e.newColour = Color.blue),
                E<TintSpritesStoryEvent>(e => { e.spriteRenderers = new[] { wall }; e.gradient = ToRed(); e.duration = 0.5f; }),
                E<TintAllSpritesStoryEvent>(e => { e.gradient = ToRed(); e.duration = 0.5f; }),
                E<SetSkyPropertiesStoryEvent>(e => e.newColour = Color.yellow),
                Hold("Never"),
            };
        });
        // At 0.25 s the 0.5 s tint is about halfway, so green is near 0.5. The 0.2–0.8 range
        // allows for frame timing.
        Engine.Seconds(0.25f);
        Assert.InRange(wall.color.g, 0.2f, 0.8f);
        Engine.Seconds(1f);
        Assert.Equal(Color.red, wall.color);
        Assert.Equal(Color.red, picture.color);
        Assert.Same(newPicture, picture.sprite);
        // The sky is set to blue and later to yellow, and the check expects the last colour set.
        Assert.Equal(Color.yellow, sky.color);
        // The cursor's UI2DSprite must stay white, so the all-sprites tint is expected to leave UI
        // sprites alone.
        Assert.Equal(Color.white, GameObject.Find("UI Root/Cursor/Standard").GetComponent<UI2DSprite>().color);

        Reload();
        // Visibility after Reload is read from Renderer.enabled.
        System.Func<string, bool> shown = name => GameObject.Find(name).GetComponent<Renderer>().enabled;
        Assert.True(shown("Lamp") && shown("Torch") && !shown("Candle") && !shown("Rope"));
        Assert.True(GameObject.Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(CharacterManager.instance.GetCharacter("Bertram").GetComponentInChildren<MeshRenderer>().enabled);
    }

    [Fact]
    public void EffectsColourShakeFlickerSortSampleAndRotate()
    {
        SpriteRenderer flower = null;
        UIPanel panel = null;
        GameObject camera = null;
        Renderer sparks = null;
        // The font gets an 8x8 texture so that the point-sampling setter has a texture whose
        // filterMode it can change.
        Font font = new Font { material = new Material { mainTexture = new Texture2D(8, 8) } };
        Stage(() =>
        {
            flower = Add<SpriteRenderer>("Flower");
            flower.gameObject.AddComponent<SpriteColorRandomizer>().gradient = ToRed();
            panel = Add<UIPanel>("Panel");
            var flicker = panel.gameObject.AddComponent<RandomGUIOpacity>();
            flicker.panel = panel;
            flicker.minOpacity = 0.2f;
            flicker.maxOpacity = 0.5f;
            // With equal minimum and maximum times the flicker period is fixed at one second. The
            // panel alpha is then checked against a 0.2–0.99 range.
            flicker.minTime = flicker.maxTime = 1f;
            camera = GameObject.Find("Main Camera");
            var shaker = Add<RandomCameraShake>("Shaker");
            shaker.shaker = camera.AddComponent<CameraShake>();
            sparks = Add<Renderer>("Sparks");
            sparks.gameObject.AddComponent<AssignSortingLayer>().layerName = "Foreground";
            Add<FontPointSamplingSetter>("Fonts").fonts = new[] { font };
            var fan = Add<ConstantRotation>("Fan");
            fan.RotateY = true;
            fan.Yspeed = 30;
            // No story events here: each component is expected to act on its own once staged.
            return null;
        });
        Assert.Equal(1f, flower.color.r);
        Assert.True(flower.color.g < 1f);
        Assert.Equal("Foreground", sparks.sortingLayerName);
        Assert.Equal(FilterMode.Point, font.material.mainTexture.filterMode);
        // The random shaker should already have moved the camera off x=0 by the end of staging.
        Assert.NotEqual(0f, camera.transform.position.x);
        Engine.Seconds(0.3f);
        Assert.InRange(panel.alpha, 0.2f, 0.99f);
        // At 30 degrees per second, 0.3 s gives about 9 degrees, hence the 8–12 range.
        Assert.InRange(GameObject.Find("Fan").transform.localEulerAngles.y, 8f, 12f);

        // The first touch rests at (100,100). The second was at (200,100) and moved up to
        // (200,200). The line between the touches turns from 0° to 45°, so delta is 45.
        var rotation = new TouchRotation();
        float angle = 0f, delta = 0f;
        Input.SetTouches(new Touch { position = new Vector2(100f, 100f), phase = TouchPhase.Stationary },
            new Touch { position = new Vector2(200f, 200f), deltaPosition = new Vector2(0f, 100f), phase = TouchPhase.Moved });
        Engine.Frame();
        rotation.GetRotation(ref angle, ref delta);
        Assert.Equal(45f, delta, 1);
        // With no touches, the rotation delta must drop back to 0.
        Input.SetTouches();
        Engine.Frame();
        rotation.GetRotation(ref angle, ref delta);
        Assert.Equal(0f, delta);
    }

    [Fact]
    public void ACutscenePlaysWithItsSoundSilencesTheMusicAndLoadsTheNextLevelAtItsEndOrATap()
    {
        Scenes.Register();
        SceneManager.AddScene("Hall", Scenes.Level);
        SceneManager.AddScene("Cutscene", () =>
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            var music = new GameObject("Music").AddComponent<MusicController>();
            // The theme clip is 441000 samples at 44100 Hz, which is 10 s, so it would still be
            // playing if nothing stopped it.
            music.GetComponent<AudioSource>().clip = AudioClip.Create("Theme", 441000, 1, 44100, false);
            var player = new GameObject("Cutscene").AddComponent<CutscenePlayer>();
            // 88200 samples at 44100 Hz is 2 s, matching the 2 s movie. After 2.5 s in total the
            // next level must be loaded.
            player.movieTexture = new MovieTexture(2f, AudioClip.Create("Film", 88200, 1, 44100, false));
            player.levelToGoTo = "Hall";
            // The playback area is a child of the player so that it can be found by the path
            // Cutscene/PlaybackArea.
            var area = new GameObject("PlaybackArea", typeof(MeshRenderer), typeof(AudioSource));
            area.transform.SetParent(player.transform);
        });
        SceneManager.LoadScene("Cutscene");
        Engine.Seconds(1f);
        Assert.True(GameObject.Find("Cutscene/PlaybackArea").GetComponent<AudioSource>().isPlaying);
        Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Cutscene", Application.loadedLevelName);
        Engine.Seconds(1.5f);
        Assert.Equal("Hall", Application.loadedLevelName);

        SceneManager.LoadScene("Cutscene");
        Engine.Seconds(0.5f);
        // A tap at 0.5 s must skip the rest of the film, and Hall is expected on the very next
        // frame.
        Tap(Vector2.zero);
        Engine.Frame();
        Assert.Equal("Hall", Application.loadedLevelName);
    }
    /// <summary>
    /// Returns the current entry on track 0 of the first SkeletonAnimation found under the
    /// component.
    /// </summary>
    static Spine.TrackEntry Body(Component c) { return c.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0); }

    static void Walk(Character c, float x, float y)
    {
        // After starting the move, three frames pass so that heading and animation have updated
        // before the test checks them.
        c.stateMachine.RunAction(new MoveToPointCharacterAction(c, new Vector2(x, y), true));
        Engine.Frames(3);
    }

    [Fact]
    public void BodiesTurnUprightHeadsLayerAndSwapAndAHeadWithoutItsScriptStillWalks()
    {
        Transform head = null;
        Stage(() =>
        {
            // Bertram uses layered heads with extra quarter and back sprites. Gavin's
            // FrontBackHead is removed at once, before anything runs, to show he can still walk
            // without it.
            head = bertram.transform.Find("Head");
            head.GetComponent<FrontBackHead>().usingLayeredHeads = true;
            Add<SpriteRenderer>("QuarterHead", head);
            Add<SpriteRenderer>("BackHead", head);
            UnityEngine.Object.DestroyImmediate(gavin.transform.Find("Head").GetComponent<FrontBackHead>());
            return null;
        });
        System.Func<string, SpriteRenderer> part = name => head.Find(name).GetComponent<SpriteRenderer>();
        Assert.Equal(-0.1f, part("BackHead").transform.localPosition.z, 3);
        var body = bertram.transform.Find("Body");
        // After two headings, each followed by a flip, the body's rotation must end back at
        // identity.
        bertram.characterHeading.SetHeading(6);
        bertram.characterHeading.flipBody();
        bertram.characterHeading.SetHeading(2);
        bertram.characterHeading.flipBody();
        Assert.True(body.localRotation == Quaternion.identity);

        Walk(bertram, 0f, 3f);
        Assert.True(part("BackHead").enabled && !part("TalkSprite").enabled && !part("QuarterHead").enabled);
        Until(() => !bertram.mover.isMoving);
        Walk(bertram, -3f, 3f);
        // Walking to (-3,3) must turn the body 180° about Y.
        Assert.True(body.localRotation == Quaternion.Euler(0f, 180f, 0f));

        Walk(gavin, 4f, 0f);
        Until(() => !gavin.mover.isMoving);
        // Gavin has to stop fully before the next walk, so that the Walk_E animation starts fresh.
        Engine.Frames(2);
        Walk(gavin, 6f, 0f);
        Assert.Equal("Walk_E", Body(gavin).Animation.name);
    }

    [Fact]
    public void IdlesPlayEachClipThroughAndANewBodyMoodReplacesTheLoop()
    {
        Character robot = null;
        Stage(() =>
        {
            var skeleton = bertram.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset;
            // Each added animation lasts one second, which the idle checks rely on.
            foreach (var name in new[] { "Idle_Look", "Idle_Sigh", "Low_activity_state_0_E", "Low_activity_state_1_E", "High_activity_state_0_E" })
                skeleton.skeletonData.animations.Add(new Spine.Animation(name, 1f));
            var idle = bertram.GetComponent<IdleStateAnimator>();
            idle.usingRandomIdle = true;
            idle.Neutral = new[] { new IdleStateAnimator.IdleAnim { Name = "Idle_Look" } };
            idle.Sad = new[] { new IdleStateAnimator.IdleAnim { Name = "Idle_Sigh" } };
            // The robot is built by hand from a mover, a Spine controller, a body with
            // SpineBodyAnimator and a head.
            var root = new GameObject("Robot", typeof(CharacterMover), typeof(SpineCharacterAnimationController));
            robot = root.AddComponent<Character>();
            Add<SkeletonAnimation>("CharacterBody", root.transform).skeletonDataAsset = skeleton;
            root.transform.Find("CharacterBody").gameObject.AddComponent<SpineBodyAnimator>();
            Add<Transform>("CharacterHead", root.transform);
            return null;
        });
        var clip = Body(robot);
        Engine.Seconds(0.5f);
        // Half a second into the one-second clip the same track entry must still be playing, so
        // idles run through rather than restart.
        Assert.Same(clip, Body(robot));

        bertram.talkStateAnimator.SetMood(DialogueMood.Sad);
        bertram.GetComponent<IdleStateAnimator>().SetBodyMood("Sad");
        Engine.Frame();
        var sigh = Body(bertram);
        Assert.Equal("Idle_Sigh", sigh.Animation.name);
        Engine.Seconds(0.7f);
        // After 0.7 s the sigh entry must still be the current one; the new mood replaced the loop
        // once and does not restart it.
        Assert.Same(sigh, Body(bertram));

        Engine.Seconds(5.3f);
        Assert.Equal("High_activity_state_0_E", Body(robot).Animation.name);
    }
}

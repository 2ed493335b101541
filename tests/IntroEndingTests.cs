/*
 * Checks the game's opening and closing sequences: a timeline-driven intro, a scripted cinematic
 * intro, the ending that rolls credits with results and achievements, and the demo ending.
 * Timelines are built with Director and Track. Each ActivationTrack wakes a disabled object
 * holding one intro or ending script once the director's time passes its mark. Scenes are
 * registered through StartWith and begun with StartNewGame. Tests then step time with Run or RunTo
 * and assert on cameras, audio, subtitles, player state, the fade image and the active scene.
 */
using System.Linq;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

/// <summary>Stands for a timeline activation track: wakes its object once the director reaches the time.</summary>
public class ActivationTrack : MonoBehaviour
{
    public PlayableDirector director;
    public double at;
    public GameObject target;

    /// <summary>
    /// Checked every frame, but only while the state is Playing, so a stopped or skipped timeline
    /// wakes nothing more. Once woken, the target stays active, because nothing here deactivates
    /// it.
    /// </summary>
    void Update()
    {
        if (director.state == PlayState.Playing && director.time >= at)
            target.SetActive(true);
    }
}

public class IntroEndingTests : GameTest
{
    /// <summary>
    /// Set by Intro or Cinematic inside the scene callback. A later StartWith replaces it.
    /// </summary>
    StartIntro intro;
    IntroCinematic cinematic;
    /// <summary>
    /// The five texts built by Texts, in the order credits1, credits2, title, locationText1,
    /// locationText2. texts[2] is therefore the title, and Skip(3) gives the two location lines.
    /// </summary>
    Text[] texts;

    static PlayableDirector Director(GameObject go)
    {
        PlayableDirector d = go.AddComponent<PlayableDirector>();
        // A ten-second timeline, long enough for tracks at 1 to 4 s and at 8 s.
        d.playableAsset = new Scenes.Timeline { length = 10 };
        return d;
    }

    static GameObject Track(PlayableDirector director, double at, string name)
    {
        GameObject target = Scenes.Make(name);
        // The target starts inactive, so the script on it wakes only when its track fires.
        target.SetActive(false);
        ActivationTrack track = director.gameObject.AddComponent<ActivationTrack>();
        track.director = director;
        track.at = at;
        track.target = target;
        return target;
    }

    // The intro's credits, title and location texts, in that order.
    void Texts(object intro)
    {
        // names and ids are parallel arrays. Each text goes into the public field of that name and
        // its id into the field with "ID" appended, so credits1ID gets "intro_credits_1". A wrong
        // name gives a null field and a NullReferenceException.
        string[] names = { "credits1", "credits2", "title", "locationText1", "locationText2" };
        string[] ids = { "credits_1", "credits_2", "title", "location_1", "location_2" };
        texts = names.Select(n => Scenes.MakeText(n, null)).ToArray();
        for (int i = 0; i < 5; i++)
        {
            intro.GetType().GetField(names[i]).SetValue(intro, texts[i]);
            intro.GetType().GetField(names[i] + "ID").SetValue(intro, "intro_" + ids[i]);
        }
    }

    void Intro(bool onAwake)
    {
        GameObject go = Scenes.Make("Intro Timeline");
        PlayableDirector director = Director(go);
        go.AddComponent<SkipTimeline>();
        intro = go.AddComponent<StartIntro>();
        intro.playIntroOnAwake = onAwake;
        intro.locationalAudio = Props.Audio(go, Scenes.Clip("wind", 10f), true);
        intro.introCamera = Scenes.Make("Intro Camera").AddComponent<Camera>();
        Texts(intro);
        // Tracks at 1, 2, 3 and 4 s start the subtitles, the ambience, the camera switch and the
        // return of control. J24 checks each of them one second apart.
        Track(director, 1, "Intro Subtitles").AddComponent<IntroStartSubtitles>();
        Track(director, 2, "Intro Ambience").AddComponent<IntroStartAmbientAudio>();
        Track(director, 3, "Intro Switch Cameras").AddComponent<IntroSwitchCameras>().introCamera = intro.introCamera;
        Track(director, 4, "Intro Return Control").AddComponent<IntroReturnControl>();
    }

    void Cinematic()
    {
        GameObject go = Scenes.Make("Intro Cinematic");
        cinematic = go.AddComponent<IntroCinematic>();
        cinematic.playIntroOnAwake = true;
        cinematic.fadeToBlackImage = Scenes.MakeImage("Intro Fade", null);
        cinematic.voiceover = Props.Audio(go, Scenes.Clip("intro_vo", 4f));
        cinematic.sfx = Props.Audio(go, Scenes.Clip("sting", 3f));
        cinematic.locationalAudio = Props.Audio(go, Scenes.Clip("wind", 30f));
        cinematic.subtitles = Props.Srt("Intro");
        Texts(cinematic);
        IntroCamera camera = cinematic.introCamera = Props.At("Intro Camera", 200f).AddComponent<IntroCamera>();
        camera.camera = camera.gameObject.AddComponent<Camera>();
        camera.cameraStart = Props.At("Camera Start", 200f).transform;
        camera.cameraEnd = Props.At("Camera End", 210f).transform;
        camera.transitionTime = 2f;
    }

    void StartWith(System.Action objects)
    {
        // objects runs after Scenes.Compound, so the intro scripts find the compound already
        // built.
        Host.RegisterScene("compound", () => { Scenes.Compound(); objects(); });
        StartNewGame();
    }

    // Runs to the given time since the intro's Start, on the frame after the scene loaded.
    static void RunTo(float t) => Run(t + Step - Time.timeSinceLevelLoad);

    static PlayerStateManager.PlayerState State => gc.pc.state.GetCurrentState();

    static bool PlayerView => gc.pc.playerCamera.enabled;

    /// <summary>
    /// Text of the object named "Subtitles", looked up on every read.
    /// </summary>
    static string Subtitles => GameObject.Find("Subtitles").GetComponent<Text>().text;

    /// <summary>
    /// The single enabled intro text, or null when none is enabled. SingleOrDefault throws if two
    /// are enabled at once.
    /// </summary>
    Text Shown => texts.SingleOrDefault(t => t.enabled);

    [Fact]
    public void J24_TheIntroPlaysOnceWithThePlayerHeldAndTheScriptedIntroKeepsItsSchedule()
    {
        StartWith(() => Intro(true));
        // Assigned after StartWith, which works because the subtitles track fires only at 1 s.
        gc.dialogue.intro_subtitles = new[] { Props.Srt("Intro") };
        Assert.Equal(PlayState.Playing, intro.playableDirector.state);
        Assert.False(PlayerView || intro.locationalAudio.isPlaying);
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, State);
        Assert.Equal("theme", gc.music.audioSource.clip.name);
        Assert.Equal("A small studio presents", intro.credits1.text);
        // Each one-second Run crosses the next track's mark.
        Run(1f);
        Assert.Equal("Intro", Subtitles);
        Run(1f);
        Assert.True(gc.ambientAudio.exteriorLoop.isPlaying);
        Run(1f);
        Assert.True(PlayerView && !intro.introCamera.enabled && State == PlayerStateManager.PlayerState.NoInput);
        Run(1f);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, State);
        // Once played, a loaded game skips it.
        gc.SaveGame();
        gc.LoadGame();
        // After the load the intro is not replayed. The player camera is off only briefly, then
        // returns with no intro text and the player in Normal.
        Run(0.2f);
        Assert.False(PlayerView);
        Run(0.5f);
        Assert.True(PlayerView && Shown == null && State == PlayerStateManager.PlayerState.Normal);
        Assert.NotEqual(PlayState.Playing, intro.playableDirector.state);

        StartWith(Cinematic);
        Transform view = cinematic.introCamera.transform;
        Assert.True(cinematic.introCamera.camera.enabled && !PlayerView && State == PlayerStateManager.PlayerState.NoInput);
        Assert.Equal(1f, cinematic.fadeToBlackImage.color.a);
        // The cinematic's checked schedule: by 4 s the voiceover plays, the fade has begun and the
        // camera is between its points. By 8 s the camera is at x 210 with the sting playing. The
        // first credit shows by 14 s, the title with the player camera by 35 s, both location
        // texts by 45 s, and control returns by 49 s.
        RunTo(4f);
        Assert.True(cinematic.voiceover.isPlaying && cinematic.fadeToBlackImage.color.a < 1f && Subtitles == "Intro");
        Assert.InRange(view.position.x, 201f, 209f);
        RunTo(8f);
        Assert.True(view.position.x == 210f && cinematic.sfx.isPlaying);
        RunTo(14f);
        Assert.Equal("A small studio presents", Shown.text);
        RunTo(35f);
        Assert.True(Shown == texts[2] && PlayerView);
        RunTo(45f);
        Assert.Equal(texts.Skip(3), texts.Where(t => t.enabled));
        Assert.True(cinematic.locationalAudio.isPlaying);
        RunTo(49f);
        Assert.True(Shown == null && State == PlayerStateManager.PlayerState.Normal);
    }

    [Fact]
    public void PauseSkipsEitherIntroAndAnIntroLeftOffHandsStraightOver()
    {
        StartWith(() => Intro(true));
        // One Pause skips the whole timeline intro. It leaves the player camera on, no intro text,
        // the ambience playing and control returned.
        Press("Pause");
        Assert.NotEqual(PlayState.Playing, intro.playableDirector.state);
        Assert.True(PlayerView && !intro.introCamera.enabled && Shown == null && gc.ambientAudio.exteriorLoop.isPlaying);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, State);

        // Skipped while black, while fading to black or with a credit up, the screen clears for good.
        foreach (float at in new[] { 0f, 7.5f, 14f })
        {
            StartWith(Cinematic);
            // Each loop starts a fresh game, so the cinematic restarts from 0 before being skipped
            // at the given time.
            RunTo(at);
            Press("Pause");
            Assert.True(PlayerView && !cinematic.voiceover.isPlaying && State == PlayerStateManager.PlayerState.Normal);
            RunTo(15f);
            Assert.True(Shown == null && cinematic.fadeToBlackImage.color.a == 0f);
        }

        // With playIntroOnAwake off, the intro never plays and the game starts with the player in
        // view.
        StartWith(() => Intro(false));
        Assert.NotEqual(PlayState.Playing, intro.playableDirector.state);
        Assert.True(PlayerView && Shown == null && gc.ambientAudio.exteriorLoop.isPlaying);
    }

    [Fact]
    public void J25_TheEndingTurnsThePlayerAndRollsTheCreditsWithTheResults()
    {
        // Lets the achievement calls succeed, so the stored flags can be checked.
        SteamClientStandIn.Running = true;
        PlayableDirector director = null;
        StartWith(() =>
        {
            // The ending is placed 70 m out, and Props.Walk(70f) moves the player into its
            // trigger.
            director = Director(Props.At("Ending", 70f, true));
            director.gameObject.AddComponent<EndingTrigger>();
            Track(director, 0, "Orient Player").AddComponent<EndingOrientPlayer>().lookTransform = Props.At("Look", 75f).transform;
            Track(director, 0, "Ending Subtitles").AddComponent<EndingStartSubtitles>();
            Track(director, 8, "Load Credits").AddComponent<EndingLoadCredits>();
        });
        gc.dialogue.vo_ending_subtitles = new[] { Props.Srt("Ending") };
        Props.Walk(70f);
        // Reaching the trigger stores the morning achievement, starts the timeline and holds only
        // movement.
        Assert.True(SteamClientStandIn.IsStored("ACH_REACH_MORNING") && director.state == PlayState.Playing);
        Assert.Equal(PlayerStateManager.PlayerState.NoMovement, State);
        Assert.Equal("Ending", Subtitles);
        Run(2.1f);
        // After about two seconds the player faces +x, within a dot product of 0.99.
        Assert.True(Vector3.Dot(gc.pc.transform.forward, Vector3.right) > 0.99f);
        // The credits load when the 8 s track fires.
        Run(6f);

        Assert.Equal("credits", ActiveScene);
        EndCredits credits = Find<EndCredits>();
        // A near-zero playtime prints as 0h0m and earns the speedrun achievement. With tapes
        // missing, the count is followed by a reminder line.
        Assert.Equal("Total time\t0h0m", credits.timeText.text);
        Assert.Equal("Tapes found\t0 / 12\nThere are still tapes out there to be found.", credits.tapesText.text);
        Assert.Equal("Thank you for playing", credits.creditTexts[4].text);
        Assert.True(SteamClientStandIn.IsStored("ACH_SPEEDRUN_20_MINUTES"));
        // In the credits only the UI input map is enabled, and Pause requests quitting.
        Assert.True(InputHost.IsMapEnabled("UI") && !InputHost.IsMapEnabled("Default"));
        Frame();
        Assert.False(Application.quitRequested);
        Press("Pause");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LongGamesWithEveryTapeGetNoSpeedrunAndNoReminder()
    {
        SteamClientStandIn.Running = true;
        StartNewGame();
        // 4000 s is 1 h plus 400 s, shown as 1h6m with the leftover 40 s dropped. With all 12
        // tapes the reminder line is gone and there is no speedrun achievement.
        gc.totalTimeThisGame = 4000f;
        gc.foundTapes = 12;
        UnityEngine.SceneManagement.SceneManager.LoadScene("credits");
        Run(0.1f);
        EndCredits credits = Find<EndCredits>();
        Assert.Equal("Total time\t1h6m", credits.timeText.text);
        Assert.Equal("Tapes found\t12 / 12", credits.tapesText.text);
        Assert.False(SteamClientStandIn.IsStored("ACH_SPEEDRUN_20_MINUTES"));
    }

    [Fact]
    public void J26_TheDemoEndsAfterTheKeyAndItsMenuQuits()
    {
        InventoryItemPickup key = null;
        // The demo trigger sits on the key pickup itself.
        StartWith(() => (key = Props.Pickup("key")).gameObject.AddComponent<DemoEndTrigger>());
        Run(1f);
        Assert.NotEqual("minimal", gc.music.audioSource.clip.name);
        // Taking the key switches the music at once. The fade is about half done at 2 s, and by
        // about 4 s the demo_end scene is loaded with the cursor freed.
        Props.Use(key);
        Frame();
        Assert.Equal("minimal", gc.music.audioSource.clip.name);
        Run(2f);
        Assert.InRange(gc.fadeToBlackImage.color.a, 0.4f, 0.6f);
        Assert.True(Cursor.lockState == CursorLockMode.Locked && ActiveScene == "compound");
        Run(2.1f);
        Assert.Equal("demo_end", ActiveScene);
        Assert.True(Cursor.lockState == CursorLockMode.None && Cursor.visible && !Application.quitRequested);
        Find<UIDemoMenu>().quitGame.onClick.Invoke();
        Assert.True(Application.quitRequested);
    }
}

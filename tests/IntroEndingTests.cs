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

    void Update()
    {
        if (director.state == PlayState.Playing && director.time >= at)
            target.SetActive(true);
    }
}

public class IntroEndingTests : GameTest
{
    StartIntro intro;
    IntroCinematic cinematic;
    EndingTrigger ending;
    Text[] texts;

    static PlayableDirector Director(GameObject go)
    {
        PlayableDirector d = go.AddComponent<PlayableDirector>();
        d.playableAsset = new Scenes.Timeline { length = 10 };
        return d;
    }

    static GameObject Track(PlayableDirector director, double at, string name)
    {
        GameObject target = Scenes.Make(name);
        target.SetActive(false);
        ActivationTrack track = director.gameObject.AddComponent<ActivationTrack>();
        track.director = director;
        track.at = at;
        track.target = target;
        return target;
    }

    // The intro's credits, title and location texts, in that order.
    void Texts(dynamic intro)
    {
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
        Track(director, 1, "Intro Subtitles").AddComponent<IntroStartSubtitles>();
        Track(director, 2, "Intro Ambience").AddComponent<IntroStartAmbientAudio>();
        Track(director, 3, "Intro Switch Cameras").AddComponent<IntroSwitchCameras>().introCamera = intro.introCamera;
        Track(director, 4, "Intro Return Control").AddComponent<IntroReturnControl>();
    }

    static PlayerStateManager.PlayerState State => gc.pc.state.GetCurrentState();

    static string Subtitles => GameObject.Find("Subtitles").GetComponent<Text>().text;

    bool AnyText => texts.Any(t => t.enabled);

    [Fact]
    public void J24_TheIntroPlaysOnceWithThePlayerHeldAndTheScriptedIntroKeepsItsSchedule()
    {
        Host.RegisterScene("compound", () => { Scenes.Compound(); Intro(true); });
        StartNewGame();
        gc.dialogue.intro_subtitles = new[] { Props.Srt("Intro") };
        Assert.Equal(PlayState.Playing, intro.playableDirector.state);
        Assert.False(gc.pc.playerCamera.enabled || intro.locationalAudio.isPlaying);
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, State);
        Assert.Equal("theme", gc.music.audioSource.clip.name);
        Assert.Equal("A small studio presents", intro.credits1.text);
        Run(1f);
        Assert.Equal("Intro", Subtitles);
        Run(1f);
        Assert.True(gc.ambientAudio.exteriorLoop.isPlaying);
        Run(1f);
        Assert.True(gc.pc.playerCamera.enabled && !intro.introCamera.enabled);
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, State);
        Run(1f);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, State);

        // Once played, a loaded game skips it.
        gc.SaveGame();
        gc.LoadGame();
        Run(0.2f);
        Assert.False(gc.pc.playerCamera.enabled);
        Run(0.5f);
        Assert.True(gc.pc.playerCamera.enabled && !AnyText);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, State);
        Assert.NotEqual(PlayState.Playing, intro.playableDirector.state);

        Host.RegisterScene("compound", () => { Scenes.Compound(); Cinematic(); });
        StartNewGame();
        Camera introCamera = cinematic.introCamera.camera;
        Assert.True(introCamera.enabled && !gc.pc.playerCamera.enabled);
        Assert.Equal(1f, cinematic.fadeToBlackImage.color.a);
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, State);
        RunTo(4f);
        Assert.True(cinematic.voiceover.isPlaying && cinematic.fadeToBlackImage.color.a < 1f);
        Assert.Equal("Intro", Subtitles);
        Assert.InRange(introCamera.transform.position.x, 1f, 9f);
        RunTo(8f);
        Assert.Equal(cinematic.introCamera.cameraEnd.position, introCamera.transform.position);
        Assert.True(cinematic.sfx.isPlaying);
        RunTo(14f);
        Assert.Equal("A small studio presents", texts.Single(t => t.enabled).text);
        RunTo(23f);
        Assert.Same(texts[1], texts.Single(t => t.enabled));
        RunTo(35f);
        Assert.Same(texts[2], texts.Single(t => t.enabled));
        Assert.True(gc.pc.playerCamera.enabled && !introCamera.enabled);
        RunTo(45f);
        Assert.Equal(texts.Skip(3), texts.Where(t => t.enabled));
        Assert.True(cinematic.locationalAudio.isPlaying);
        RunTo(49f);
        Assert.False(AnyText);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, State);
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
        GameObject cameraObject = Props.At("Intro Camera", 0f, -5f);
        IntroCamera camera = cinematic.introCamera = cameraObject.AddComponent<IntroCamera>();
        camera.camera = cameraObject.AddComponent<Camera>();
        camera.cameraStart = Props.At("Camera Start", 0f, -5f).transform;
        camera.cameraEnd = Props.At("Camera End", 10f, -5f).transform;
        camera.transitionTime = 2f;
    }

    // Runs to the given time since the intro's Start, which ran on the frame after the scene loaded.
    static void RunTo(float t)
    {
        Run(t + Step - Time.timeSinceLevelLoad);
    }

    [Fact]
    public void PauseSkipsEitherIntroAndAnIntroLeftOffHandsStraightOver()
    {
        Host.RegisterScene("compound", () => { Scenes.Compound(); Intro(true); });
        StartNewGame();
        Press("Pause");
        Assert.NotEqual(PlayState.Playing, intro.playableDirector.state);
        Assert.True(gc.pc.playerCamera.enabled && !intro.introCamera.enabled && !AnyText);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, State);
        Assert.True(gc.ambientAudio.exteriorLoop.isPlaying);

        Host.RegisterScene("compound", () => { Scenes.Compound(); Cinematic(); });
        StartNewGame();
        Press("Pause");
        Assert.False(cinematic.voiceover.isPlaying);
        Assert.True(gc.pc.playerCamera.enabled && !cinematic.introCamera.camera.enabled);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, State);
        RunTo(14f);
        Assert.False(AnyText);

        Host.RegisterScene("compound", () => { Scenes.Compound(); Intro(false); });
        StartNewGame();
        Assert.NotEqual(PlayState.Playing, intro.playableDirector.state);
        Assert.True(gc.pc.playerCamera.enabled && !AnyText);
        Assert.True(gc.ambientAudio.exteriorLoop.isPlaying);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J25_TheEndingTurnsThePlayerAndRollsTheCreditsWithTheResults()
    {
        SteamClientStandIn.Running = true;
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            GameObject go = Props.At("Ending", 70f, 0f, true);
            PlayableDirector director = Director(go);
            ending = go.AddComponent<EndingTrigger>();
            Track(director, 0, "Orient Player").AddComponent<EndingOrientPlayer>().lookTransform = Props.At("Look", 75f).transform;
            Track(director, 0, "Ending Subtitles").AddComponent<EndingStartSubtitles>();
            Track(director, 8, "Load Credits").AddComponent<EndingLoadCredits>();
        });
        StartNewGame();
        gc.dialogue.vo_ending_subtitles = new[] { Props.Srt("Ending") };
        Props.Walk(70f);
        Assert.True(SteamClientStandIn.IsStored("ACH_REACH_MORNING"));
        Assert.Equal(PlayState.Playing, ending.playableDirector.state);
        Assert.Equal(PlayerStateManager.PlayerState.NoMovement, State);
        Assert.Equal("Ending", Subtitles);
        Run(2.1f);
        Assert.True(Vector3.Dot(gc.pc.transform.forward, Vector3.right) > 0.99f);
        Run(6f);

        Assert.Equal("credits", ActiveScene);
        EndCredits credits = Find<EndCredits>();
        Assert.Equal("Total time\t0h0m", credits.timeText.text);
        Assert.Equal("Tapes found\t0 / 12\nThere are still tapes out there to be found.", credits.tapesText.text);
        Assert.Equal("Thank you for playing", credits.creditTexts[4].text);
        Assert.True(SteamClientStandIn.IsStored("ACH_SPEEDRUN_20_MINUTES"));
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
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            key = Props.Pickup("key");
            key.gameObject.AddComponent<DemoEndTrigger>();
        });
        StartNewGame();
        Run(1f);
        Assert.NotEqual("minimal", gc.music.audioSource.clip.name);
        Props.Use(key);
        Frame();
        Assert.Equal("minimal", gc.music.audioSource.clip.name);
        Run(2f);
        Assert.InRange(gc.fadeToBlackImage.color.a, 0.4f, 0.6f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal("compound", ActiveScene);
        Run(2.1f);
        Assert.Equal("demo_end", ActiveScene);
        Assert.True(Cursor.lockState == CursorLockMode.None && Cursor.visible);
        Assert.False(Application.quitRequested);
        Find<UIDemoMenu>().quitGame.onClick.Invoke();
        Assert.True(Application.quitRequested);
    }
}

/*
 * Checks systems inside the compound: Steam achievements and their watchers, debug-menu actions,
 * the fly camera, image-effect materials, and the async scene loader. Every Unity log message from
 * construction until disposal is collected in logs, so tests can assert on what was printed.
 * StartCompound registers the compound with extra objects from a callback, starts it, and runs 0.2
 * seconds. Box, Diamond, PregnancyTest and LockedDoorAhead build those objects, while RunBases,
 * Click and MaterialOf drive or inspect them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Cam.Effects;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class SystemsTests : GameTest, System.IDisposable
{
    readonly List<string> logs = new List<string>();

    public SystemsTests()
    {
        // Subscribed for the test's whole lifetime; Dispose removes the handler before the
        // inherited Dispose runs.
        Application.logMessageReceived += Logged;
    }

    void System.IDisposable.Dispose()
    {
        Application.logMessageReceived -= Logged;
        Dispose();
    }

    void Logged(string text, string stackTrace, LogType type)
    {
        logs.Add(text);
    }

    /// <summary>Starts straight in the compound with the given objects added to it.</summary>
    static void StartCompound(System.Action extra)
    {
        // The callback adds its objects after the standard compound objects each time the scene is
        // built.
        Host.RegisterScene("compound", () => { Scenes.Compound(); extra(); });
        Host.StartIn("compound");
        Run(0.2f);
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null)
    {
        GameObject go = Scenes.Make(name, parent);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        // Solid boxes also get a mesh, while triggers stay invisible.
        if (!trigger)
            Mesh(go);
        return go;
    }

    /// <summary>A diamond with plates 1 to 4 ten units apart along x.</summary>
    static void Diamond()
    {
        GameObject diamond = Scenes.Make("Baseball Diamond");
        diamond.AddComponent<BaseballDiamond>();
        // Plate n sits at x = 10n as a trigger child of the diamond.
        for (int n = 1; n <= 4; n++)
            Box("Plate " + n, new Vector3(10f * n, 1f, 0f), new Vector3(2f, 2f, 2f), true, diamond.transform)
                .AddComponent<BaseballPlate>().plateNum = n;
    }

    /// <summary>The pregnancy test on a shelf in front of the player, with its achievement watcher.</summary>
    static void PregnancyTest()
    {
        GameObject toastUI = Scenes.ToastPrefab();
        // Placed at z 1.5 straight ahead, so it is what the player sees right after the start.
        GameObject test = Box("Pregnancy Test", new Vector3(0f, 1.6f, 1.5f), new Vector3(0.3f, 0.3f, 0.3f));
        test.AddComponent<Toast>().toastUI = toastUI;
        ExaminableObject examinable = test.AddComponent<ExaminableObject>();
        examinable.displayNameID = "pregnancy_test_name";
        examinable.descriptionTextID = "pregnancy_test_description";
        examinable.unLitTextID = "examine_unlit";
        Scenes.Make("Achievement Watcher").AddComponent<TriggerPregnancyTestAchievement>().pregnancyTest = examinable;
    }

    /// <summary>Runs the player over the plates, one after another.</summary>
    static void RunBases(params int[] plates)
    {
        foreach (int n in plates)
        {
            // Each plate is visited for 0.1 seconds, then the player returns to the origin, off
            // every plate.
            gc.pc.transform.position = new Vector3(10f * n, 1f, 0f);
            Run(0.1f);
        }
        gc.pc.transform.position = new Vector3(0f, 1f, 0f);
        Run(0.1f);
    }

    [Fact]
    public void J28_AchievementsUnlockWithSteamOn()
    {
        SteamClientStandIn.Running = true;
        SteamClientStandIn.PersonaName = "Ranger";
        StartCompound(() => { Diamond(); PregnancyTest(); });

        Assert.True(SteamManager.Initialized);
        // The persona name is expected among the log messages once Steam is up.
        Assert.Contains("Ranger", logs);
        gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_SEAL);
        Assert.True(SteamClientStandIn.IsStored("ACH_SEAL"));

        // Skipping third base starts the run again.
        BaseballDiamond diamond = Find<BaseballDiamond>();
        // Skipping plate 3 resets the run to 0 and stores nothing; a full 1-2-3-4-1 lap stores the
        // achievement.
        RunBases(1, 2, 4);
        Assert.Equal(0, diamond.currentBase);
        Assert.False(SteamClientStandIn.IsStored("ACH_BASEBALL"));
        RunBases(1, 2, 3, 4, 1);
        Assert.True(SteamClientStandIn.IsStored("ACH_BASEBALL"));

        // Looking at the test and reading its toast.
        Assert.False(SteamClientStandIn.IsStored("ACH_PREGNANCY_TEST"));
        // One frame to bring the test into view, then Interact reads its toast. Reading it stores
        // the achievement and removes the watcher.
        Frame();
        Press("Interact");
        Run(0.1f);
        Assert.True(Find<ExaminableObject>().toast.hasBeenRead);
        Assert.True(SteamClientStandIn.IsStored("ACH_PREGNANCY_TEST"));
        Assert.Null(Find<TriggerPregnancyTestAchievement>());
    }

    [Fact]
    public void J28_SteamOffUnlocksNothingAndWatcherRules()
    {
        StartCompound(() => { Diamond(); PregnancyTest(); });
        // With Steam off, the same actions store nothing and log no Player, yet the toast is still
        // read and the watcher still leaves.
        Assert.False(SteamManager.Initialized);
        gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_SEAL);
        RunBases(1, 2, 3, 4, 1);
        Frame();
        Press("Interact");
        Run(0.1f);
        Assert.True(Find<ExaminableObject>().toast.hasBeenRead);
        Assert.Empty(SteamClientStandIn.StoredAchievements);
        Assert.Null(Find<TriggerPregnancyTestAchievement>());
        Assert.DoesNotContain("Player", logs);

        // The plates: only plate 1 begins a run, the current plate again is ignored, a full lap clears it.
        BaseballDiamond diamond = Find<BaseballDiamond>();
        // Plate 3 from 0 is ignored. Plate 1 starts a run, and 1 again is ignored. Plate 2 gives
        // 2, and then 3, 4 and 1 finish the lap, resetting to 0.
        diamond.UpdateCurrentBase(3);
        Assert.Equal(0, diamond.currentBase);
        diamond.UpdateCurrentBase(1);
        diamond.UpdateCurrentBase(1);
        diamond.UpdateCurrentBase(2);
        Assert.Equal(2, diamond.currentBase);
        diamond.UpdateCurrentBase(3);
        diamond.UpdateCurrentBase(4);
        diamond.UpdateCurrentBase(1);
        Assert.Equal(0, diamond.currentBase);

        // With the achievement already reported by Steam, the watcher leaves at once, toast unread.
        SteamClientStandIn.Running = true;
        SteamUserStats.SetAchievement("ACH_PREGNANCY_TEST");
        // The compound is rebuilt holding only the test.
        StartCompound(PregnancyTest);
        Assert.False(Find<ExaminableObject>().toast.hasBeenRead);
        Assert.Null(Find<TriggerPregnancyTestAchievement>());
    }

    static Door LockedDoorAhead()
    {
        GameObject hinge = Scenes.Make("Door Hinge");
        hinge.transform.position = new Vector3(0f, 1.6f, 2f);
        // A thin door 2 units ahead, parented to a hinge at the same spot.
        GameObject go = Box("Door", new Vector3(0f, 1.6f, 2f), new Vector3(1f, 2f, 0.1f), false, hinge.transform);
        go.AddComponent<AudioSource>().playOnAwake = false;
        go.AddComponent<Toast>();
        Door door = go.AddComponent<Door>();
        door.displayNameID = "door_name";
        door.lockedTextID = "door_locked";
        door.unlockingTextID = "door_unlocking";
        door.wrongItemTextID = "door_wrong_item";
        door.openSounds = new AudioClip[0];
        door.closeSounds = new AudioClip[0];
        return door;
    }

    static void Click(string button)
    {
        Find<UIDebugMenu>().buttons.Single(b => b.name == button).onClick.Invoke();
    }

    [Fact]
    public void J29_DebugActionsDoTheirDeeds()
    {
        StartCompound(() => LockedDoorAhead());
        Door door = Find<Door>();
        door.LockDoor();
        UIDebugMenu menu = Find<UIDebugMenu>();
        // Six buttons, all inactive at the start.
        Assert.Equal(6, menu.buttons.Length);
        Assert.All(menu.buttons, b => Assert.False(b.gameObject.activeSelf));

        Click("Unlock Door");
        Assert.False(door.IsLocked());
        Click("Batteries");
        Assert.True(gc.pc.flashlight.hasBatteries);
        Click("Map");
        Assert.True(Find<UIMap>().obtained);

        Transform player = gc.pc.transform;
        // With jumping on, a jump lifts the player above 1, and one second later the player is
        // back at 1.
        Click("Jumping");
        Press("Jump");
        Frame();
        Assert.True(player.position.y > 1f);
        Run(1f);
        Assert.Equal(1f, player.position.y, 3);

        // Super speed: sprinting covers 20 units a second, then 6 again.
        foreach (float speed in new[] { 20f, 6f })
        {
            Click("Super Speed");
            float z = player.position.z;
            InputHost.Hold("Sprint", true);
            InputHost.SetAxis("Move Vertical", 1f);
            Frame();
            InputHost.Hold("Sprint", false);
            Assert.Equal(speed * Step, player.position.z - z, 3);
        }

        // The fly camera takes over from the controller, moving and turning from its axes.
        Click("Fly Cam");
        // The fly camera turns off the first-person controller while it runs.
        Assert.False(gc.pc.fpcontroller.enabled);
        Assert.True(gc.pc.flycam.enabled);
        Transform fly = gc.pc.flycam.transform;
        Vector3 from = fly.position;
        float playerZ = player.position.z;
        // Mouse axes come scaled by the look sensitivity (value / 100).
        InputHost.SetAxis("Look Horizontal", 90f * 100f / gc.options.lookSensitivity);
        Frame();
        Assert.Equal(90f, fly.eulerAngles.y, 2);
        InputHost.SetAxis("Move Vertical", 1f);
        Frame();
        // After a 90-degree turn, forward is +x at 10 units a second, and the player body stays
        // where it was.
        Assert.Equal(10f * Step, (fly.position - from).x, 3);
        Assert.Equal(playerZ, player.position.z);
        Click("Fly Cam");
        Assert.True(gc.pc.fpcontroller.enabled);
        Assert.False(gc.pc.flycam.enabled);

        // Screenshot: one file per press, however long the key is held.
        string shot = Path.GetFullPath("PH.png");
        File.Delete(shot);
        try
        {
            InputHost.Hold("Screenshot", true);
            Frame();
            Assert.True(File.Exists(shot));
            // Once the first file is deleted, holding the key 0.2 seconds longer writes no new
            // one.
            File.Delete(shot);
            Run(0.2f);
            InputHost.Hold("Screenshot", false);
            Assert.False(File.Exists(shot));
        }
        finally
        {
            File.Delete(shot);
        }

        // Quick save, wander off, quick load: each acts once, however long its key is held.
        player.position = new Vector3(3f, 1f, 4f);
        logs.Clear();
        InputHost.Hold("DebugQuickSave", true);
        Run(0.2f);
        InputHost.Hold("DebugQuickSave", false);
        // Holding quick save for 0.2 seconds saves once, and the save holds the playerPos tag.
        Assert.Single(logs, l => l.StartsWith("save objects loaded"));
        Assert.True(ES2.Exists(gc.save.saveFileName + "?tag=playerPos"));
        player.position = new Vector3(-5f, 1f, 0f);
        InputHost.Hold("DebugQuickLoad", true);
        Run(0.2f);
        InputHost.Hold("DebugQuickLoad", false);
        Run(0.3f);
        // Quick load loads the compound once. The player object is new and stands at the saved (3,
        // 1, 4).
        Assert.Single(logs, l => l == "Load Compound called");
        Assert.NotSame(player, gc.pc.transform);
        Assert.Equal(new Vector3(3f, 1f, 4f), gc.pc.transform.position);
    }

    [Fact]
    public void J29_FlyCamAxesAndDoorRayRules()
    {
        StartCompound(() => LockedDoorAhead());
        Door door = Find<Door>();
        door.LockDoor();
        FlyCam fly = gc.pc.flycam;
        Click("Fly Cam");

        // Sprint triples, FlyCamSlow quarters the speed; Up and Down climb at climbSpeed.
        var moves = new (string button, string axis, Vector3 perSecond)[]
        {
            ("Sprint", "Move Vertical", new Vector3(0f, 0f, 30f)),
            ("FlyCamSlow", "Move Horizontal", new Vector3(2.5f, 0f, 0f)),
            ("FlyCamUp", null, new Vector3(0f, 4f, 0f)),
            ("FlyCamDown", null, new Vector3(0f, -4f, 0f)),
        };
        // The base speed is 10 a second: ×3 with Sprint gives 30 and ×0.25 with FlyCamSlow gives
        // 2.5. Up and down climb at 4.
        foreach (var m in moves)
        {
            Vector3 from = fly.transform.position;
            InputHost.Hold(m.button, true);
            if (m.axis != null)
                InputHost.SetAxis(m.axis, 1f);
            Frame();
            InputHost.Hold(m.button, false);
            Vector3 moved = fly.transform.position - from;
            Assert.Equal(m.perSecond.x * Step, moved.x, 3);
            Assert.Equal(m.perSecond.y * Step, moved.y, 3);
            Assert.Equal(m.perSecond.z * Step, moved.z, 3);
        }

        // A gamepad's stick is absolute: scaled by frame time and sensitivity.
        InputHost.SetLastActiveController(ControllerType.Joystick);
        InputHost.SetAxis("Look Horizontal", 1f);
        Frame();
        // A stick held at 1 turns the camera 90 × Step degrees in one frame.
        Assert.Equal(90f * Step, fly.transform.eulerAngles.y, 2);
        Click("Fly Cam");

        // The unlock ray reaches only interactRange and only doors.
        gc.pc.interactRange = 1f;
        Click("Unlock Door");
        Assert.True(door.IsLocked());
        Assert.Contains("No door detected.", logs);
        gc.pc.interactRange = 2.5f;
        // A crate at z 1.2 sits between the player and the door, within range 2.5. The ray meets
        // the crate first, so the door stays locked.
        Box("Crate", new Vector3(0f, 1.6f, 1.2f), new Vector3(0.5f, 0.5f, 0.5f));
        Frame();
        Click("Unlock Door");
        Assert.True(door.IsLocked());
    }

    static Material MaterialOf(object effect, System.Type type, string member)
    {
        // Looks the member up as a non-public instance property first, then as a field, so it
        // covers either kind.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        PropertyInfo p = type.GetProperty(member, flags);
        return (Material)(p != null ? p.GetValue(effect) : type.GetField(member, flags).GetValue(effect));
    }

    [Fact]
    public void J31_ImageEffectsFeedTheirMaterials()
    {
        StartCompound(() => { });
        Camera cam = gc.pc.playerCamera;
        BrightnessEffect brightness = cam.GetComponent<BrightnessEffect>();
        Pixelate pixelate = cam.gameObject.AddComponent<Pixelate>();
        pixelate.pixelX = 160;
        pixelate.pixelY = 90;
        brightness.SetBrightness(1.5f);
        brightness.SetContrast(0.7f);
        Frame();
        // Values set before the frame are found on the effects' materials after it.
        Material bm = MaterialOf(brightness, typeof(ImageEffectBase), "material");
        Assert.Equal(1.5f, bm.GetFloat("_Brightness"));
        Assert.Equal(0.7f, bm.GetFloat("_Contrast"));
        Material pm = MaterialOf(pixelate, typeof(Pixelate), "m_material");
        Assert.Equal(160, pm.GetInt("_SizeX"));
        Assert.Equal(90, pm.GetInt("_SizeY"));

        // Later changes reach the same material objects after the next frame.
        brightness.SetBrightness(0.4f);
        pixelate.pixelX = 64;
        Frame();
        Assert.Equal(0.4f, bm.GetFloat("_Brightness"));
        Assert.Equal(64, pm.GetInt("_SizeX"));

        pixelate.enabled = false;
        // After Pixelate is disabled its old material is destroyed. Unity's overloaded == reports
        // a destroyed object as null, which Assert.Null would not detect.
        Assert.True(pm == null);

        // Without image-effect support a new Pixelate turns itself off before it renders.
        SystemInfo.supportsImageEffects = false;
        try
        {
            Pixelate unsupported = cam.gameObject.AddComponent<Pixelate>();
            Frame();
            Assert.False(unsupported.enabled);
            Assert.True(MaterialOf(unsupported, typeof(Pixelate), "m_material") == null);
        }
        finally
        {
            // Restored in finally so later tests keep image-effect support.
            SystemInfo.supportsImageEffects = true;
        }
    }

    [Fact]
    public void J32_SceneLoaderAsyncLoadsLoadingThenCompound()
    {
        // Nothing in the game starts the loader, and it hooks no GameController load handler, so it runs
        // here before any GameController exists, on an object kept across loads (its coroutine must live on).
        Host.StartIn("loading");
        GameObject go = new GameObject("Scene Loader");
        Object.DontDestroyOnLoad(go);
        SceneLoaderAsync loader = go.AddComponent<SceneLoaderAsync>();
        List<string> loaded = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        List<float> progress = new List<float>();

        loader.LoadScene(SceneLoaderAsync.LoadType.New);
        // Six frames cover the load of loading and then compound, with progress sampled after each
        // frame.
        for (int i = 0; i < 6; i++)
        {
            Frame();
            progress.Add(loader.LoadingProgress);
        }

        Assert.Equal(new[] { "loading", "compound" }, loaded.ToArray());
        Assert.Equal("compound", ActiveScene);
        // Progress runs from 0 to 100 as a percentage.
        Assert.Contains(0f, progress);
        Assert.Equal(100f, progress.Last());
        Assert.Same(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>(), gc.pc);
    }
}

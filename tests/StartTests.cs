/*
 * Drives the game through the GameTest harness to check starting a game, looking at and using
 * objects, input readiness, and player movement. Each test registers or picks a scene and starts
 * it through Host. It then steps time with Frame or Run and reads the resulting Unity state. The
 * static helpers build crates and boxes, turn the player, and feed input axes frame by frame. They
 * expect a started game in which gc, a GameController, holds the player in gc.pc. A scene
 * registration must come before StartIn or StartNewGame, because the scene is built from it.
 */
using System.Linq;
using Rewired;
using Rewired.Platforms;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    // ---- J2 New game ----

    [Fact]
    public void J2_NewGameFadesIntoThePlayingCompound()
    {
        // Steam is reported running so that the test can also show a plain new game stores no
        // achievement.
        SteamClientStandIn.Running = true;
        Host.StartIn("main_menu");
        Frame();
        UIMainMenu menu = Find<UIMainMenu>();
        // Tape count and play time are set non-zero, so the reset to zero after the new game shows
        // up in the checks below.
        gc.foundTapes = 3;
        gc.totalTimeThisGame = 50f;

        // The click time is used below to measure how long the fade and the load take.
        float clicked = Time.time;
        menu.newGame.onClick.Invoke();
        // The menu stops taking input as soon as the click lands.
        Assert.False(menu.mainMenuGroup.interactable);
        Run(2f);
        Assert.Equal("main_menu", ActiveScene);
        // Two seconds into the fade, the menu scene is still active and the black image sits near
        // half opacity (0.45 to 0.55).
        Assert.InRange(menu.fadeToBlackImage.color.a, 0.45f, 0.55f);
        // Steps single frames until the scene changes, capped at 150 frames so a stalled
        // transition ends in the scene assert instead of looping forever.
        for (int i = 0; i < 150 && ActiveScene == "main_menu"; i++)
            Frame();

        Assert.Equal("compound", ActiveScene);
        // The compound arrives about four seconds after the click, between 3.95 and 4.2 seconds.
        Assert.InRange(Time.time - clicked, 3.95f, 4.2f);
        // There is exactly one GameController, and its pc is the object tagged Player.
        Assert.Single(Object.FindObjectsOfType<GameController>());
        Assert.Same(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>(), gc.pc);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, gc.pc.state.GetCurrentState());
        Assert.Equal(0, gc.foundTapes);
        Assert.Equal(0f, gc.totalTimeThisGame);
        // In play, the Default map is on, the UI map is off, and the cursor is locked and hidden.
        Assert.True(InputHost.IsMapEnabled("Default"));
        Assert.False(InputHost.IsMapEnabled("UI"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        // No easter egg: no flash, no voice, no achievement.
        Assert.Equal(0f, menu.screenFlash.color.a);
        Assert.DoesNotContain(menu.reClip, menu.audioSource.oneShots.Select(s => s.clip));
        Assert.Empty(SteamClientStandIn.StoredAchievements);

        // Managed strings load at the end of the first frame, once the scene's objects registered.
        Text saved = Find<SaveMessage>().savedTextUI;
        // On the first compound frame the text is still empty; one more frame fills it in.
        Assert.Equal("", saved.text);
        Frame();
        Assert.Equal("Game saved", saved.text);
        Assert.NotNull(GameObject.Find("UI Canvas").GetComponentInChildren<UIFadeIn>());
    }

    [Fact]
    public void J2_EasterEggHeldAtTheClickFlashesAndUnlocksWithSteamOn()
    {
        SteamClientStandIn.Running = true;
        Host.StartIn("main_menu");
        Frame();
        UIMainMenu menu = Find<UIMainMenu>();
        // EasterEgg is held for a frame before the click and released right after it, so only its
        // state at the click matters.
        InputHost.Hold("EasterEgg", true);
        Frame();

        menu.newGame.onClick.Invoke();
        InputHost.Hold("EasterEgg", false);
        // The flash is full at the click and gone 0.1 seconds later.
        Assert.Equal(1f, menu.screenFlash.color.a);
        Run(0.1f);
        Assert.Equal(0f, menu.screenFlash.color.a);
        Assert.Contains(menu.reClip, menu.audioSource.oneShots.Select(s => s.clip));
        // Exactly this one achievement is stored, and nothing else.
        Assert.Equal(new[] { "ACH_RESIDENT_EVIL_VO" }, SteamClientStandIn.StoredAchievements.ToArray());
        // 4.2 seconds covers the whole fade, so the easter egg still leads into a normal new game.
        Run(4.2f);
        Assert.Equal("compound", ActiveScene);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, gc.pc.state.GetCurrentState());
    }

    [Fact]
    public void J2_StartingStraightInCompoundMakesTheGameControllerOnce()
    {
        // Here the compound is the first scene, so its own start must produce the controller.
        Host.StartIn("compound");
        Frame();
        GameController first = gc;
        Assert.Single(Object.FindObjectsOfType<GameController>());
        Assert.Same(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>(), first.pc);
        Assert.True(InputHost.IsMapEnabled("Default"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Loading the compound again finds the surviving controller: no second copy.
        SceneManager.LoadScene("compound");
        Run(0.2f);
        Assert.Single(Object.FindObjectsOfType<GameController>());
        // gc still refers to the instance from the first load.
        Assert.Same(first, gc);
    }

    // ---- J8 Look and interact ----

    static GameObject Box(string name, Vector3 at)
    {
        // Builds a named object with a box collider and a Standard material carrying a 4x4 main
        // texture, so the highlight tests can check both the shader swap and that the texture
        // survives it.
        GameObject go = Scenes.Make(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        Material m = new Material(Shader.Find("Standard"));
        m.SetTexture("_MainTex", new Texture2D(4, 4));
        go.AddComponent<MeshRenderer>().material = m;
        return go;
    }

    static void Crate(string name, Vector3 at, GameObject toastUI)
    {
        // Toast and ExaminableObject make the box something the view ray can pick and use. The
        // toast UI object is shared between crates and may be null when no toast is needed.
        GameObject go = Box(name, at);
        go.AddComponent<Toast>().toastUI = toastUI;
        ExaminableObject e = go.AddComponent<ExaminableObject>();
        e.displayNameID = "examine_name";
        e.descriptionTextID = "examine_description";
        e.unLitTextID = "examine_unlit";
    }

    // In front of the player (camera at 0,1.6,0 looking along +z) a crate 1.5 away, to the right
    // one 3.5 away (beyond interactRange 2.5), to the left a plain wall.
    void CompoundWithCrates()
    {
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            GameObject toastUI = Scenes.ToastPrefab();
            // Each unit box is centred 2 units ahead, so its near face is 1.5 from the camera. The
            // far crate's face at x 4 is 3.5 away, beyond the 2.5 range.
            Crate("Crate", new Vector3(0f, 1.6f, 2f), toastUI);
            Crate("Far Crate", new Vector3(4f, 1.6f, 0f), toastUI);
            Box("Wall", new Vector3(-2f, 1.6f, 0f));
        });
    }

    static void Face(float yaw)
    {
        // The yaw is set directly, then 0.1 seconds run so the per-frame view checks see the new
        // facing. Yaw 90 faces +x and yaw -90 faces -x.
        gc.pc.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        Run(0.1f);
    }

    static Material Shown(string name)
    {
        // Reads the first material on the named object's renderer fresh on each call, because
        // highlighting swaps it.
        return GameObject.Find(name).GetComponent<Renderer>().materials[0];
    }

    /// <summary>
    /// The prompt text shown for whatever the player is looking at.
    /// </summary>
    static string InteractText => GameObject.Find("Interact Text").GetComponent<Text>().text;

    [Fact]
    public void J8_LookingAtAnInteractableInRangeHighlightsItAndInteractUsesIt()
    {
        CompoundWithCrates();
        StartNewGame();
        PlayerInteract interact = gc.pc.interact;

        // The player starts facing the crate; turning to the far crate leaves nothing highlighted.
        Assert.NotNull(GameObject.Find("Crate").GetComponent<ObjectHighlight>());
        Face(90f);
        Assert.Null(GameObject.Find("Crate").GetComponent<ObjectHighlight>());
        Assert.Same(Shader.Find("Standard"), Shown("Crate").shader);
        Assert.Null(GameObject.Find("Far Crate").GetComponent<ObjectHighlight>());
        Assert.Null(interact.currentHighlightedObject);
        // With nothing in view there is no highlight component, the Standard shader is back, and
        // the prompt is empty.
        Assert.Equal("", InteractText);

        Face(0f);
        Assert.Equal("Crate", interact.currentHighlightedObject.name);
        // Highlighting swaps in unlitMat's shader but keeps the crate's own main texture.
        Assert.Same(interact.unlitMat.shader, Shown("Crate").shader);
        Assert.NotNull(Shown("Crate").GetTexture("_MainTex"));
        Assert.Equal("Object", InteractText);
        // Using the crate opens exactly one toast with the examine description and holds the
        // player in NoInput.
        Press("Interact");
        UIToast toast = Find<UIManager>().openToasts.Single();
        Assert.Equal("Nothing out of the ordinary.", toast.GetComponentInChildren<Text>().text);
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, gc.pc.state.GetCurrentState());
        // One frame later, now outside Normal, the original shader is back and the prompt is
        // cleared.
        Frame();
        Assert.Same(Shader.Find("Standard"), Shown("Crate").shader);
        Assert.Equal("", InteractText);
    }

    [Fact]
    public void J8_NothingIsHighlightedOrUsedOutsideNormalOrWithoutAnInteractable()
    {
        CompoundWithCrates();
        StartNewGame();
        PlayerInteract interact = gc.pc.interact;

        // A collider without IInteractable in range is not highlighted.
        Face(-90f);
        Assert.Null(interact.currentHighlightedObject);
        // The wall, 1.5 away, is within range but has no IInteractable, so it gets no highlight.
        Assert.Null(GameObject.Find("Wall").GetComponent<ObjectHighlight>());

        // Leaving Normal drops the highlight; Interact does nothing then.
        Face(0f);
        Assert.NotNull(interact.currentHighlightedObject);
        gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoMovement);
        // It takes two frames after leaving Normal for the highlight to drop.
        Frame();
        Frame();
        Assert.Null(interact.currentHighlightedObject);
        Assert.Same(Shader.Find("Standard"), Shown("Crate").shader);
        // Interact while held opens no toast.
        Press("Interact");
        Assert.Empty(Find<UIManager>().openToasts);
    }

    [Fact]
    public void J8_GlintsComeAndGoOnInteractablesWithinGlintRange()
    {
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            // Behind the player, out of view: a crate in glint range, one beyond, a plain box.
            Crate("Crate", new Vector3(0f, 1.6f, -2f), null);
            Crate("Far Crate", new Vector3(0f, 1.6f, -6f), null);
            Box("Wall", new Vector3(1f, 1.6f, -1f));
        });
        StartNewGame();

        // Only the crate 2 behind gets a glint, carrying the manager's glintMat shader. The crate
        // 6 away and the plain box get none.
        Assert.NotNull(GameObject.Find("Crate").GetComponent<GlintHighlight>());
        Assert.Same(gc.pc.GetComponent<GlintHighlightManager>().glintMat.shader, Shown("Crate").shader);
        Assert.Null(GameObject.Find("Far Crate").GetComponent<GlintHighlight>());
        Assert.Null(GameObject.Find("Wall").GetComponent<GlintHighlight>());

        // Moving the crate 8 away and running 0.6 seconds removes its glint and restores the
        // Standard shader.
        GameObject.Find("Crate").transform.position = new Vector3(0f, 1.6f, -8f);
        Run(0.6f);
        Assert.Null(GameObject.Find("Crate").GetComponent<GlintHighlight>());
        Assert.Same(Shader.Find("Standard"), Shown("Crate").shader);
    }

    // ---- J33 Input manager ----

    [Fact]
    public void J33_TheInputManagerReadiesInputOnWaking()
    {
        // A scene holding one empty object, so no input manager wakes and ReInput stays unready.
        Host.RegisterScene("no_input", () => Scenes.Make("Empty"));
        Host.StartIn("no_input");
        Assert.False(ReInput.isReady);

        Host.StartIn("main_menu");
        // Starting the menu readies input on the Windows platform.
        Assert.True(ReInput.isReady);
        Assert.Equal(Platform.Windows, ReInput.platform);

        // The menu's manager goes with its scene; the compound's own one readies input again.
        gc.NewGame();
        // One frame after NewGame the compound is active and input is ready again.
        Frame();
        Assert.Equal("compound", ActiveScene);
        Assert.True(ReInput.isReady);
    }

    // ---- J34 Moving and looking ----

    // Feeds the axis every frame for the given time; returns how far the player went.
    static float Walk(string axis, float seconds, string axis2 = null)
    {
        Vector3 start = gc.pc.transform.position;
        // The 1e-4 tolerance stops accumulated float error from adding an extra frame. For
        // example, with a Step of 0.1, a sum that drifts to 0.9999999 after ten steps still ends
        // the loop.
        for (float t = 0f; t < seconds - 1e-4f; t += Step)
        {
            InputHost.SetAxis(axis, 1f);
            if (axis2 != null)
                InputHost.SetAxis(axis2, 1f);
            Frame();
        }
        // This is a straight-line distance, so it carries no direction; the callers check
        // direction separately.
        return Vector3.Distance(start, gc.pc.transform.position);
    }

    [Fact]
    public void J34_MoveAxesWalkAndRunAndLookTurnsThePlayer()
    {
        StartNewGame();
        Transform body = gc.pc.transform;
        Transform camera = gc.pc.playerCamera.transform;

        Vector3 from = body.position;
        // One second of walking covers 3 units, forward along +z.
        Assert.Equal(3f, Walk("Move Vertical", 1f), 2);
        Assert.True(body.position.z > from.z);
        InputHost.Hold("Sprint", true);
        // Holding Sprint doubles the distance to 6; the debug menu's Super Speed then gives 20
        // while sprinting.
        Assert.Equal(6f, Walk("Move Vertical", 1f), 2);
        Find<UIDebugMenu>().buttons.Single(b => b.name == "Super Speed").onClick.Invoke();
        Assert.Equal(20f, Walk("Move Vertical", 1f), 2);
        InputHost.Hold("Sprint", false);

        // Sensitivity 50 gives 0.5 on the mouse axes, times MouseLook's sensitivity 2.
        InputHost.SetAxis("Look Horizontal", 30f);
        InputHost.SetAxis("Look Vertical", 10f);
        Frame();
        // The yaw works out as 30 × 0.5 × 2 = 30 degrees. Look Vertical 10 gives a camera pitch of
        // -10 degrees.
        Assert.Equal(30f, body.eulerAngles.y, 2);
        // DeltaAngle turns the stored 350 into -10.
        Assert.Equal(-10f, Mathf.DeltaAngle(0f, camera.localEulerAngles.x), 2);
        // Moving follows the new facing: right is now 30 degrees round from +x.
        from = body.position;
        Walk("Move Horizontal", 1f);
        // After a 30-degree yaw, right is (cos 30, 0, -sin 30). One second at 3 units therefore
        // gives x ≈ 2.598 and z = -1.5.
        Assert.Equal(3f * Mathf.Cos(30f * Mathf.Deg2Rad), body.position.x - from.x, 2);
        Assert.Equal(-1.5f, body.position.z - from.z, 2);

        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Pause frees and shows the cursor; a second press locks and hides it again.
        Press("Pause");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Press("Pause");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void J34_NoMovementOrLookWhileTheStateHoldsThePlayer()
    {
        StartNewGame();
        Transform body = gc.pc.transform;
        PlayerStateManager state = gc.pc.state;

        // Each holding state blocks both walking (0 distance over half a second) and looking (the
        // yaw stays at 0).
        foreach (PlayerStateManager.PlayerState held in new[] { PlayerStateManager.PlayerState.NoMovement,
            PlayerStateManager.PlayerState.NoInput, PlayerStateManager.PlayerState.Paused })
        {
            state.ChangePlayerState(held);
            Assert.Equal(0f, Walk("Move Vertical", 0.5f));
            InputHost.SetAxis("Look Horizontal", 30f);
            Frame();
            Assert.Equal(0f, body.eulerAngles.y, 2);
        }

        // A tape playing (NoInteract) still lets the player walk; diagonals are no faster.
        state.ChangePlayerState(PlayerStateManager.PlayerState.NoInteract);
        // Both axes at 1 still give 3 units a second, not the 4.24 that a raw diagonal of length
        // √2 would.
        Assert.Equal(3f, Walk("Move Vertical", 1f, "Move Horizontal"), 2);
    }
}

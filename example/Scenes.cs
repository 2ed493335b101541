/*
 * Builds each of the game's scenes in code and registers each builder with Host under its scene
 * name, together with the input actions and their keys. The builders share small helpers that make
 * plain, UI, text, image, button and control-prompt objects, plus a reflection helper for private
 * fields. Every scene that reads input starts with an input manager and an event system. The main
 * menu places a GameController directly, while the compound builds one and hands it to
 * InitCompound as a prefab. Components are wired by setting their fields right after they are
 * added, and templates are made without a parent and passed to Host.MakePrefab before being
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Rewired;
using Rewired.Demos;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, made in code: each builder makes the objects its scene holds and joins their
/// references as the scene file does in the editor. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>Registers every scene builder and declares the input actions with their keys.</summary>
    public static void Register()
    {
        // Each builder is passed as a method group and none of them runs here; the names are the
        // ones Program and scene changes use, such as main_menu and compound.
        Host.RegisterScene("main_menu", MainMenu);
        Host.RegisterScene("compound", Compound);
        Host.RegisterScene("loading", Loading);
        DeclareInput();
        Host.RegisterScene("credits", Credits);
        Host.RegisterScene("demo_end", DemoEnd);
    }

    static void DeclareInput()
    {
        // Each row is an action name and its one key or mouse axis. Some keys repeat: Right Arrow
        // serves Next Inventory Item and Next Page, Mouse Wheel serves Mouse ScrollWheel and Map
        // Zoom, and Escape serves Back and, below, Pause.
        string[,] actions =
        {
            { "Move Horizontal", "D" }, { "Move Vertical", "W" }, { "Look Horizontal", "Mouse X" },
            { "Look Vertical", "Mouse Y" }, { "Sprint", "Left Shift" }, { "Jump", "Space" },
            { "Interact", "E" }, { "Inventory", "Tab" }, { "Next Inventory Item", "Right Arrow" },
            { "Previous Inventory Item", "Left Arrow" }, { "Mouse ScrollWheel", "Mouse Wheel" },
            { "Flashlight", "F" }, { "Map", "M" }, { "Map Zoom", "Mouse Wheel" }, { "Back", "Escape" },
            { "Confirm", "Return" }, { "DPad Up", "Up Arrow" }, { "DPad Down", "Down Arrow" },
            { "Next Page", "Right Arrow" }, { "Previous Page", "Left Arrow" }, { "Screenshot", "F12" },
            { "DebugQuickSave", "F5" }, { "DebugQuickLoad", "F9" }, { "FlyCamUp", "Q" }, { "FlyCamDown", "Z" },
            { "FlyCamSlow", "Left Control" }, { "FlyCamLockCursor", "L" },
        };
        // GetLength(0) is the row count, 27 here; these rows use the two-argument overload, while
        // the two calls below name the Default and UI maps explicitly.
        for (int i = 0; i < actions.GetLength(0); i++)
            InputHost.DeclareAction(actions[i, 0], actions[i, 1]);
        // Pausing and the easter egg are read in menus as well as in play.
        InputHost.DeclareAction("Pause", "Escape", "Default,UI");
        InputHost.DeclareAction("EasterEgg", "R", "Default,UI");
    }

    // ---- placeholders and helpers ----

    public static AudioClip Clip(string name, float seconds = 2f)
    {
        // A silent mono clip at 44100 Hz, not streamed. Its length in samples is seconds times
        // 44100, truncated, so the default 2 s gives 88200 samples and 0.3 s gives 13230.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static TextAsset Language(string file)
    {
        return Resources.Load<TextAsset>("Languages/" + file);
    }

    public static GameObject Make(string name, Transform parent = null)
    {
        // Passing false to SetParent keeps the new object's local position, rotation and scale at
        // identity under the parent, instead of keeping its world placement; a null parent leaves
        // it at the scene root.
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject MakeUI(string name, Transform parent)
    {
        // The RectTransform is given at construction and replaces the plain Transform, as UI
        // components need; a null parent leaves the object at the root, as the templates below use
        // it.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static Text MakeText(string name, Transform parent, string text = "")
    {
        Text t = MakeUI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image MakeImage(string name, Transform parent)
    {
        return MakeUI(name, parent).AddComponent<Image>();
    }

    public static Canvas MakeCanvas(string name, Transform parent = null)
    {
        return MakeUI(name, parent).AddComponent<Canvas>();
    }

    public static Button MakeButton(string name, Transform parent, Action onClick)
    {
        GameObject go = MakeUI(name, parent);
        // The Image sits on the button's own object and the label is a child named Text, the one
        // GetComponentInChildren<Text> finds in Program and in PauseMenu.
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        MakeText("Text", go.transform);
        // A null onClick adds no listener; the lambda adapts the plain Action to the UnityAction
        // the click event takes.
        if (onClick != null)
            b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>A control prompt: action text, key text on its background, and the glyph image.</summary>
    public static ShowControllerGlyphs MakePrompt(string name, Transform parent, string action)
    {
        // All four parts are children of the prompt object. The same action string goes into
        // showGlyphHelpForAction and into the action text, and every call below passes a name
        // declared in DeclareInput.
        GameObject go = MakeUI(name, parent);
        ShowControllerGlyphs g = go.AddComponent<ShowControllerGlyphs>();
        g.showGlyphHelpForAction = action;
        g.image = MakeImage("Glyph", go.transform);
        g.bg = MakeImage("Key Background", go.transform);
        g.keyText = MakeText("Key", go.transform);
        g.actionText = MakeText("Action", go.transform, action);
        return g;
    }

    /// <summary>Sets a field the inspector shows but the script keeps private.</summary>
    static void SetSerialized(object target, string field, object value)
    {
        // Looks the field up among the non-public instance fields of the object's runtime type.
        // When no such field exists, GetField gives null and the call throws. The value's type
        // must fit the field's type, such as the boxed floats passed for the inventory offsets, or
        // SetValue throws.
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    static void InputManagerObject()
    {
        // main_menu, compound, credits and demo_end all start with this pair; loading does not.
        Make("Rewired Input Manager").AddComponent<Rewired.InputManager>();
        Make("EventSystem").AddComponent<EventSystem>();
    }

    // ---- the GameController prefab ----

    /// <summary>
    /// The GameController with its managers as children, as the prefab placed in the menu holds it.
    /// </summary>
    public static GameController GameControllerObject()
    {
        // The Steam components go on the root beside GameController; every other manager gets its
        // own child object, as the prefab holds them.
        GameObject root = Make("GameController");
        GameController gc = root.AddComponent<GameController>();
        root.AddComponent<SteamManager>();
        root.AddComponent<SteamScript>();

        StringManager strings = Make("StringManager", root.transform).AddComponent<StringManager>();
        strings.gameText_Eng = Language("English");
        strings.gameText_Fr = Language("French");
        strings.gameText_De = Language("German");
        strings.gameText_Ru = Language("Russian");
        strings.gameText_Es = Language("Spanish");

        GameObject musicObject = Make("MusicController", root.transform);
        AudioSource musicSource = musicObject.AddComponent<AudioSource>();
        // The music source waits to be started and then loops; the five tracks are 120 s
        // placeholders of 5,292,000 samples each.
        musicSource.playOnAwake = false;
        musicSource.loop = true;
        MusicController music = musicObject.AddComponent<MusicController>();
        music.track1 = Clip("theme", 120);
        music.track2 = Clip("minimal", 120);
        music.track3 = Clip("somber", 120);
        music.track4 = Clip("staccato", 120);
        music.track5 = Clip("climax", 120);

        AmbientAudioController ambient = Make("AmbientAudioController", root.transform).AddComponent<AmbientAudioController>();
        // AudioChild sets loop from whether a clip is given, so the two 30 s loops repeat, while
        // the two random sources start with no clip and no looping. The random exterior pool holds
        // two 2 s clips.
        ambient.exteriorLoop = AudioChild("Exterior Loop", ambient.transform, Clip("exterior_loop", 30));
        ambient.interiorLoop = AudioChild("Interior Loop", ambient.transform, Clip("interior_loop", 30));
        ambient.exteriorRandom = AudioChild("Exterior Random", ambient.transform, null);
        ambient.interiorRandom = AudioChild("Interior Random", ambient.transform, null);
        ambient.randomExteriorClips = new[] { Clip("crow"), Clip("wind") };
        ambient.maxVolume = 1f;
        ambient.maxRandomSoundInterval = 20f;

        SaveManager save = Make("SaveManager", root.transform).AddComponent<SaveManager>();
        save.saveFileName = "savegame.txt";
        save.optionsFileName = "settings.txt";

        GameObject dialogueObject = Make("DialogueManager", root.transform);
        DialogueManager dialogue = dialogueObject.AddComponent<DialogueManager>();
        // The SubtitleDisplayer shares the DialogueManager's object rather than having a child of
        // its own.
        dialogue.subtitleDisplayer = dialogueObject.AddComponent<SubtitleDisplayer>();

        OptionsManager options = Make("OptionsManager", root.transform).AddComponent<OptionsManager>();
        // Default settings. Brightness 1 is the middle of the 0 to 2 brightness slider that
        // OptionsMenu builds, and sensitivity 50 lies within that slider's 1 to 100 range.
        options.defaultBrightness = 1f;
        options.defaultSFXVolume = 1f;
        options.defaultMusicVolume = 0.8f;
        options.defaultSubtitlesEnabled = true;
        options.defaultLookSensitivity = 50f;
        options.defaultFullscreen = true;
        options.defaultLanguage = OptionsManager.Language.English;

        Make("SteamStatsAndAchievements", root.transform).AddComponent<SteamStatsAndAchievements>();

        // The full-screen fade image sits on its own canvas under the GameController and starts
        // disabled, so nothing is drawn over the scene at first.
        Canvas fadeCanvas = MakeCanvas("Fade Canvas", root.transform);
        gc.fadeToBlackImage = MakeImage("Fade To Black", fadeCanvas.transform);
        gc.fadeToBlackImage.enabled = false;

        // The fade-in template has no parent and runs from opaque black to clear. After
        // Host.MakePrefab, the same object is stored on both the GameController and the
        // SaveManager.
        GameObject fadeIn = MakeUI("Fade In", null);
        fadeIn.AddComponent<Image>();
        UIFadeIn uiFadeIn = fadeIn.AddComponent<UIFadeIn>();
        uiFadeIn.startColor = Color.black;
        uiFadeIn.endColor = Color.clear;
        Host.MakePrefab(fadeIn);
        gc.fadeInPrefab = fadeIn;
        save.fadeInPrefab = fadeIn;
        return gc;
    }

    static AudioSource AudioChild(string name, Transform parent, AudioClip clip)
    {
        AudioSource source = Make(name, parent).AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = clip != null;
        source.clip = clip;
        return source;
    }

    // ---- main_menu ----

    public static void MainMenu()
    {
        InputManagerObject();
        GameControllerObject();
        Make("ReactivateMouse").AddComponent<ReactivateMouse>();

        // The menu canvas carries the CanvasGroup, the UIMainMenu and its AudioSource together,
        // and the menu reaches each of them through its fields.
        Canvas menuCanvas = MakeCanvas("Menu Canvas");
        CanvasGroup group = menuCanvas.gameObject.AddComponent<CanvasGroup>();
        UIMainMenu menu = menuCanvas.gameObject.AddComponent<UIMainMenu>();
        AudioSource menuAudio = menuCanvas.gameObject.AddComponent<AudioSource>();
        menuAudio.playOnAwake = false;
        menu.audioSource = menuAudio;
        menu.selectClip = Clip("select", 0.3f);
        menu.reClip = Clip("re_vo", 1.5f);
        menu.menuCanvas = menuCanvas;
        menu.mainMenuGroup = group;
        menu.newGameID = "menu_new_game";
        menu.continueGameID = "menu_continue";
        menu.optionsID = "menu_options";
        menu.quitGameID = "menu_quit";
        menu.initOptionPositionX = 120f;
        menu.initOptionPositionY = -40f;
        menu.buttonYOffset = -60f;
        // Each method group becomes an Action bound to this menu instance, so a click calls that
        // menu's method through the listener MakeButton adds.
        menu.newGame = MakeButton("New Game", menuCanvas.transform, menu.StartNewGameButton);
        menu.continueGame = MakeButton("Continue", menuCanvas.transform, menu.ContinueGameButton);
        menu.options = MakeButton("Options", menuCanvas.transform, menu.ShowOptionsMenu);
        menu.quitGame = MakeButton("Quit", menuCanvas.transform, menu.QuitGame);
        // Navigation is a struct, so each button's value is copied, edited and assigned back;
        // editing the copy alone would change nothing. The explicit chain runs New Game, Continue,
        // Options down to Quit and back up as far as New Game. New Game has no up target, and
        // Quit's navigation is left as created.
        Navigation down = menu.newGame.navigation;
        down.mode = Navigation.Mode.Explicit;
        down.selectOnDown = menu.continueGame;
        menu.newGame.navigation = down;
        Navigation continueNav = menu.continueGame.navigation;
        continueNav.mode = Navigation.Mode.Explicit;
        continueNav.selectOnUp = menu.newGame;
        continueNav.selectOnDown = menu.options;
        menu.continueGame.navigation = continueNav;
        Navigation optionsNav = menu.options.navigation;
        optionsNav.mode = Navigation.Mode.Explicit;
        optionsNav.selectOnUp = menu.continueGame;
        optionsNav.selectOnDown = menu.quitGame;
        menu.options.navigation = optionsNav;

        Image title = MakeImage("Title", menuCanvas.transform);
        title.rectTransform.anchoredPosition = new Vector2(0f, 200f);
        TitleLerp titleLerp = title.gameObject.AddComponent<TitleLerp>();
        titleLerp.amplitude = 10f;
        titleLerp.periodY = 1f;
        titleLerp.periodX = 1f;

        Text version = MakeText("Version", menuCanvas.transform);
        // UIVersionNumber is given the Text on its own object as its text field.
        version.gameObject.AddComponent<UIVersionNumber>().text = version;

        // Only New Game's label gets UISelectableText, found through the Text child that
        // MakeButton made; the other three labels have none.
        UISelectableText selectable = menu.newGame.GetComponentInChildren<Text>().gameObject.AddComponent<UISelectableText>();
        selectable.normalColor = Color.white;
        selectable.highlightedColor = Color.red;
        selectable.clickedColor = Color.grey;

        Canvas overlayCanvas = MakeCanvas("Overlay Canvas");
        menu.overlayCanvas = overlayCanvas;
        Image overlay = MakeImage("Overlay", overlayCanvas.transform);
        // The overlay moves between fully transparent black and half-alpha black over a 2 s
        // period. The screen flash starts white at alpha 0, which is invisible, and the menu's
        // fade image starts disabled.
        LerpColor lerpColor = overlay.gameObject.AddComponent<LerpColor>();
        lerpColor.startColor = new Color(0f, 0f, 0f, 0f);
        lerpColor.endColor = new Color(0f, 0f, 0f, 0.5f);
        lerpColor.period = 2f;
        menu.screenFlash = MakeImage("Screen Flash", overlayCanvas.transform);
        menu.screenFlash.color = new Color(1f, 1f, 1f, 0f);
        menu.fadeToBlackImage = MakeImage("Fade To Black", overlayCanvas.transform);
        menu.fadeToBlackImage.enabled = false;

        MakeCanvas("Color Overlay Canvas");

        // The menu canvas becomes the options menu's pauseCanvas, and OptionsMenu hands back its
        // own canvas through the out parameter. The options menu reuses this menu's fade image
        // instead of having its own.
        menu.optionsMenu = OptionsMenu(menuCanvas, out Canvas optionsCanvas);
        menu.optionsCanvas = optionsCanvas;
        menu.optionsMenu.fadeToBlackImage = menu.fadeToBlackImage;
        // Built after OptionsMenu, because the mapper's close event is bound to that options menu
        // instance.
        ControlMapperObject(menu.optionsMenu);
    }

    /// <summary>The options menu, inactive until opened from the main or pause menu.</summary>
    public static UIOptionsMenu OptionsMenu(Canvas pauseCanvas, out Canvas optionsCanvas)
    {
        // The options canvas is made at the scene root, not under the canvas passed in; that
        // canvas is only stored as pauseCanvas.
        optionsCanvas = MakeCanvas("Options Canvas");
        GameObject go = optionsCanvas.gameObject;
        UIOptionsMenu o = go.AddComponent<UIOptionsMenu>();
        o.optionsCanvas = optionsCanvas;
        o.pauseCanvas = pauseCanvas;
        Transform t = go.transform;
        // Slider ranges are: resolution 0 to 1 in whole steps; brightness 0 to 2 and both volumes
        // 0 to 1, continuous; sensitivity 1 to 100 in whole steps. Every change calls the matching
        // update method with no argument.
        o.resolutionSlider = Slider("Resolution", t, 0, 1, true, o.UpdateResolutionSlider);
        o.brightnessSlider = Slider("Brightness", t, 0, 2, false, o.UpdateBrightnessSlider);
        o.sfxSlider = Slider("SFX", t, 0, 1, false, o.UpdateSFXSlider);
        o.musicSlider = Slider("Music", t, 0, 1, false, o.UpdateMusicSlider);
        o.sensitivitySlider = Slider("Sensitivity", t, 1, 100, true, o.UpdateSensitivitySlider);
        o.resolutionText = MakeText("Resolution Value", t);
        o.brightnessText = MakeText("Brightness Value", t);
        o.sfxText = MakeText("SFX Value", t);
        o.musicText = MakeText("Music Value", t);
        o.sensitivityText = MakeText("Sensitivity Value", t);
        o.languageText = MakeText("Language Value", t);
        o.fullscreenToggle = MakeUI("Fullscreen", t).AddComponent<Toggle>();
        // The toggle's new bool is dropped; the listener only calls the parameterless update
        // method.
        o.fullscreenToggle.onValueChanged.AddListener(v => o.UpdateFullscreenToggle());
        o.subtitleToggle = MakeUI("Subtitles", t).AddComponent<Toggle>();
        o.subtitleToggle.onValueChanged.AddListener(v => o.UpdateSubtitlesToggle());
        // The IDs are taken by index in the order of the labels below, 0 for the title through 12
        // for cancel, so inserting or moving an entry shifts the ID of every later label.
        string[] ids = { "options_title", "options_resolution", "options_fullscreen", "options_brightness",
            "options_sfx_volume", "options_music_volume", "options_look_sensitivity", "options_subtitles",
            "options_controls", "options_language", "options_apply", "options_defaults", "options_cancel" };
        o.optionsLabel = MakeText("Options Label", t); o.optionsLabelID = ids[0];
        o.resolutionLabel = MakeText("Resolution Label", t); o.resolutionLabelID = ids[1];
        o.fullscreenLabel = MakeText("Fullscreen Label", t); o.fullscreenLabelID = ids[2];
        o.brightnessLabel = MakeText("Brightness Label", t); o.brightnessLabelID = ids[3];
        o.sfxLabel = MakeText("SFX Label", t); o.sfxLabelID = ids[4];
        o.musicLabel = MakeText("Music Label", t); o.musicLabelID = ids[5];
        o.sensitivityLabel = MakeText("Sensitivity Label", t); o.sensitivityLabelID = ids[6];
        o.subtitlesLabel = MakeText("Subtitles Label", t); o.subtitlesLabelID = ids[7];
        o.controlsLabel = MakeText("Controls Label", t); o.controlsLabelID = ids[8];
        o.languageLabel = MakeText("Language Label", t); o.languageLabelID = ids[9];
        o.applyLabel = MakeText("Apply Label", t); o.applyLabelID = ids[10];
        o.revertLabel = MakeText("Defaults Label", t); o.revertLabelID = ids[11];
        o.cancelLabel = MakeText("Cancel Label", t); o.cancelLabelID = ids[12];
        // The keyboard and gamepad buttons both call the same handler. The Defaults button is not
        // stored on the options menu; only its click is wired.
        o.remapKeyboardButton = MakeButton("Controls", t, o.OnClickControlsButton);
        o.remapGamepadButton = MakeButton("Gamepad Controls", t, o.OnClickControlsButton);
        o.languageButton = MakeButton("Language", t, o.CycleSelectedLanguage);
        o.applyButton = MakeButton("Apply", t, o.OnClickApplyButton);
        o.cancelButton = MakeButton("Cancel", t, o.OnClickCancelButton);
        MakeButton("Defaults", t, o.OnClickDefaultsButton);
        // Deactivated last, once every child and listener exists, so the menu stays hidden until
        // something activates it.
        go.SetActive(false);
        return o;
    }

    static Slider Slider(string name, Transform parent, float min, float max, bool whole, Action changed)
    {
        // wholeNumbers makes the slider snap to integers, so the 0 to 1 resolution slider takes
        // only 0 or 1; the lambda drops the float it receives.
        Slider s = MakeUI(name + " Slider", parent).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.wholeNumbers = whole;
        s.onValueChanged.AddListener(v => changed());
        return s;
    }

    /// <summary>The control mapper, whose close action hands back to the options menu that opened it.</summary>
    static void ControlMapperObject(UIOptionsMenu options)
    {
        // Every scene with an options menu makes its own mapper; closing the mapper calls
        // OnCloseControlMapper on the options menu passed in.
        Make("ControlMapper").AddComponent<ControlMapper>().onScreenClosed.AddListener(options.OnCloseControlMapper);
    }

    // ---- loading ----

    /// <summary>The scene SceneLoaderAsync passes through on its way to the compound; no script lives in it.</summary>
    public static void Loading()
    {
    }

    // ---- compound ----

    public static void Compound()
    {
        InputManagerObject();

        // The compound builds a fresh GameController, passes the whole object to Host.MakePrefab
        // and gives its transform to InitCompound as gcPrefab, instead of placing it as the main
        // menu does.
        GameObject gcPrefab = GameControllerObject().gameObject;
        Host.MakePrefab(gcPrefab);
        Make("InitCompound").AddComponent<InitCompound>().gcPrefab = gcPrefab.transform;

        PlayerController pc = Player();

        Make("Terrain").AddComponent<Terrain>();

        GameObject mainCameraCanvas = MakeCanvas("MainCameraCanvas").gameObject;
        MakeUI("Screenshot", mainCameraCanvas.transform).AddComponent<RawImage>();

        Canvas uiCanvas = MakeCanvas("UI Canvas");
        Transform ui = uiCanvas.transform;
        // UIManager sits on the UI canvas, and every HUD piece below, including the inventory,
        // map, pause and debug menus, is a child of it.
        uiCanvas.gameObject.AddComponent<UIManager>();
        MakeText("Subtitles", ui);

        Text interactText = MakeText("Interact Text", ui);
        interactText.gameObject.AddComponent<UIInteract>().interactText = interactText;

        // The message's Text is on its own object and starts disabled; it uses the save_message
        // string ID and a length of 3 s.
        SaveMessage saveMessage = MakeUI("Save Message", ui).AddComponent<SaveMessage>();
        saveMessage.savedTextUI = saveMessage.gameObject.AddComponent<Text>();
        saveMessage.savedTextUI.enabled = false;
        saveMessage.savedTextID = "save_message";
        saveMessage.length = 3f;

        Make("Screenshot Key").AddComponent<Screenshot>();

        // PauseMenu returns the options menu it made, and ControlMapperObject binds to that menu,
        // so the mapper has to be built after it.
        Inventory(ui);
        Map(ui);
        UIOptionsMenu options = PauseMenu(ui);
        DebugMenu(ui);
        ControlMapperObject(options);
    }

    public static PlayerController Player()
    {
        GameObject player = Make("Player");
        // The player is tagged Player, stands 1 unit above the origin and is set to Normal during
        // the build, the state Program's exit check expects.
        player.tag = "Player";
        player.transform.position = new Vector3(0f, 1f, 0f);
        player.AddComponent<PlayerStateManager>().ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        AudioSource pickupAudio = player.AddComponent<AudioSource>();
        pickupAudio.playOnAwake = false;
        PlayerInteract interact = player.AddComponent<PlayerInteract>();
        // Shader.Find looks a shader up by name and gives null when none of that name is loaded;
        // the glint material below works the same way.
        interact.unlitMat = new Material(Shader.Find("Unlit/Texture"));
        // After PlayerInteract, so the press that hands an item over does not also interact again.
        player.AddComponent<PlayerInventory>().pickupSFX = Clip("pickup", 0.5f);
        // Glints are checked within 3 units, every 0.5 s.
        GlintHighlightManager glints = player.AddComponent<GlintHighlightManager>();
        glints.glintRange = 3f;
        glints.interval = 0.5f;
        glints.glintMat = new Material(Shader.Find("Glint"));
        // Unity sends trigger messages only when one of the two colliders has a Rigidbody; being
        // kinematic keeps gravity and collisions from moving the player.
        player.AddComponent<Rigidbody>().isKinematic = true;
        // The body that enters trigger areas; the camera stands inside it, so its rays pass out.
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<FirstPersonController>();
        PlayerController pc = player.AddComponent<PlayerController>();

        GameObject cameraObject = Make("Main Camera", player.transform);
        cameraObject.tag = "MainCamera";
        // The camera sits 0.6 above the player's origin, which is world height 1.6 while the
        // player stands at y 1. The flashlight is its child, so it turns with the view.
        cameraObject.transform.localPosition = new Vector3(0f, 0.6f, 0f);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<AudioListener>();
        cameraObject.AddComponent<BrightnessEffect>().shader = Shader.Find("Hidden/BrightnessContrast");
        cameraObject.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();

        GameObject flashlightObject = Make("Flashlight", cameraObject.transform);
        flashlightObject.AddComponent<Light>();
        flashlightObject.AddComponent<AudioSource>().playOnAwake = false;
        flashlightObject.AddComponent<Flashlight>();

        // FlyCam is a child of the player and starts disabled.
        FlyCam flyCam = Make("FlyCam", player.transform).AddComponent<FlyCam>();
        flyCam.enabled = false;
        return pc;
    }

    static void Inventory(Transform ui)
    {
        GameObject go = MakeUI("Inventory", ui);
        go.AddComponent<Image>();
        UIInventory inv = go.AddComponent<UIInventory>();
        MakeImage("Selected Item", go.transform);
        MakeText("Description Text", go.transform);
        inv.emptyTextID = "inventory_empty";
        // There are five slots, scaled between 1 and 0.5, with 0.2 s lerps.
        inv.numSlots = 5;
        inv.maxSlotScale = 1f;
        inv.minSlotScale = 0.5f;
        inv.lerpTime = 0.2f;
        // slotOffset and initSlotY are non-public fields, so they are set by reflection: slots are
        // 120 apart, starting at 60.
        SetSerialized(inv, "slotOffset", 120f);
        SetSerialized(inv, "initSlotY", 60f);
        // The two prompts show the Interact and Inventory actions, for using an item and for
        // closing the inventory.
        inv.controlPrompts = new[]
        {
            MakePrompt("Prompt Use", go.transform, "Interact").transform,
            MakePrompt("Prompt Close", go.transform, "Inventory").transform,
        };
        // The slot template has no parent and holds an Item Image child; it goes through
        // Host.MakePrefab and is stored as slotPrefab.
        GameObject slot = MakeUI("Inventory Slot", null);
        slot.AddComponent<Image>();
        MakeImage("Item Image", slot.transform);
        Host.MakePrefab(slot);
        inv.slotPrefab = slot;
    }

    static void Map(Transform ui)
    {
        GameObject go = MakeUI("Map", ui);
        go.AddComponent<Image>();
        UIMap map = go.AddComponent<UIMap>();
        map.zSensitivity = 1f;
        map.xSensitivity = 1f;
        map.ySensitivity = 1f;
        map.controlPrompts = new[]
        {
            MakePrompt("Prompt Zoom", go.transform, "Map Zoom").transform,
            MakePrompt("Prompt Close", go.transform, "Map").transform,
        };
        // Zoom has no keyboard key (only the mouse wheel), so its prompt shows override text.
        ShowControllerGlyphs zoomPrompt = map.controlPrompts[0].GetComponent<ShowControllerGlyphs>();
        zoomPrompt.forceOverrideText = true;
        zoomPrompt.overrideText = "Mouse Wheel";
        GameObject mapCameraObject = Make("Map Camera");
        // The map camera stands 100 units up, pitched 90 degrees to look straight down.
        // Orthographic size is half the view height, so 50 shows 100 units top to bottom. It
        // starts disabled and sits at the scene root, not under the UI.
        mapCameraObject.transform.position = new Vector3(0f, 100f, 0f);
        mapCameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera mapCamera = mapCameraObject.AddComponent<Camera>();
        mapCamera.orthographic = true;
        mapCamera.orthographicSize = 50f;
        mapCamera.enabled = false;
        MapCamera mapCameraScript = mapCameraObject.AddComponent<MapCamera>();
        mapCameraScript.zSensitivity = 10f;
        mapCameraScript.xSensitivity = 10f;
        mapCameraScript.ySensitivity = 10f;
    }

    static UIOptionsMenu PauseMenu(Transform ui)
    {
        // The pause canvas is nested under the UI canvas; its labels are the Text children that
        // MakeButton made, and they use pause_ string IDs.
        Canvas pauseCanvas = MakeCanvas("Pause Menu", ui);
        UIPauseMenu pause = pauseCanvas.gameObject.AddComponent<UIPauseMenu>();
        pause.menuCanvas = pauseCanvas;
        pause.resumeGame = MakeButton("Resume", pauseCanvas.transform, pause.ResumeGame);
        pause.options = MakeButton("Options", pauseCanvas.transform, pause.ShowOptionsMenu);
        pause.quitGame = MakeButton("Quit", pauseCanvas.transform, pause.QuitGame);
        pause.resumeGameLabel = pause.resumeGame.GetComponentInChildren<Text>();
        pause.optionsLabel = pause.options.GetComponentInChildren<Text>();
        pause.quitGameLabel = pause.quitGame.GetComponentInChildren<Text>();
        pause.resumeGameLabelID = "pause_resume";
        pause.optionsLabelID = "pause_options";
        pause.quitGameLabelID = "pause_quit";
        // The fade image is a direct child of the UI canvas, not of the pause canvas. It starts
        // disabled and is shared with the options menu below.
        pause.fadeToBlackImage = MakeImage("Fade To Black", ui);
        pause.fadeToBlackImage.enabled = false;
        // The pause canvas is the options menu's pauseCanvas, and the options menu is returned so
        // the control mapper can bind to it.
        pause.optionsMenu = OptionsMenu(pauseCanvas, out Canvas optionsCanvas);
        pause.optionsCanvas = optionsCanvas;
        pause.optionsMenu.fadeToBlackImage = pause.fadeToBlackImage;
        return pause.optionsMenu;
    }

    static void DebugMenu(Transform ui)
    {
        Canvas debugCanvas = MakeCanvas("DebugCanvas", ui);
        GameObject go = MakeUI("Debug Menu", debugCanvas.transform);
        // The six buttons below call UIDebugMenu methods and are not kept elsewhere; only the
        // debug text is stored on the menu.
        UIDebugMenu debug = go.AddComponent<UIDebugMenu>();
        MakeImage("Background", go.transform);
        debug.text = MakeText("Debug Text", go.transform);
        MakeButton("Unlock Door", go.transform, debug.DebugUnlockDoor);
        MakeButton("Batteries", go.transform, debug.DebugGiveFlashlightBatteries);
        MakeButton("Map", go.transform, debug.DebugGiveMap);
        MakeButton("Jumping", go.transform, debug.DebugAllowJumping);
        MakeButton("Fly Cam", go.transform, debug.DebugEnableFlyCam);
        MakeButton("Super Speed", go.transform, debug.DebugSuperSpeed);
    }

    // ---- prefabs the compound's objects instantiate ----

    /// <summary>The toast that interactables' Toast components show.</summary>
    public static GameObject ToastPrefab()
    {
        GameObject toastUI = MakeUI("Toast UI", null);
        toastUI.AddComponent<UIToast>();
        MakeText("Toast Text", toastUI.transform);
        // Made without a parent and passed to Host.MakePrefab; the toast's text is the child named
        // Toast Text.
        Host.MakePrefab(toastUI);
        return toastUI;
    }

    /// <summary>The note reader: background, note text, page text and its control prompts.</summary>
    public static GameObject NotePrefab()
    {
        GameObject noteUI = MakeUI("Note UI", null);
        MakeImage("BG Image", noteUI.transform);
        MakeText("Note Text", noteUI.transform);
        MakeText("Page Text", noteUI.transform);
        // The page prompt shows Next Page, and the close prompt shows Interact.
        noteUI.AddComponent<UINote>().controlPrompts = new[]
        {
            MakePrompt("Prompt Page", noteUI.transform, "Next Page").transform,
            MakePrompt("Prompt Close", noteUI.transform, "Interact").transform,
        };
        Host.MakePrefab(noteUI);
        return noteUI;
    }

    /// <summary>The padlock's four dials with their digits, the active-dial image and the confirm prompt.</summary>
    public static GameObject PadlockPrefab()
    {
        GameObject ui = MakeUI("Padlock UI", null);
        UIPadlock dials = ui.AddComponent<UIPadlock>();
        dials.lerpTime = 0.2f;
        MakeImage("ActiveButtonImage", ui.transform);
        // i runs from 1 to 4, placing the dials 40 apart at x 40, 80, 120 and 160. By name, it
        // fills the non-public fields dial1 to dial4 with each dial and text1 to text4 with its
        // Digit text.
        for (int i = 1; i <= 4; i++)
        {
            GameObject dial = MakeUI("Dial " + i, ui.transform);
            dial.GetComponent<RectTransform>().anchoredPosition = new Vector2(40f * i, 0f);
            SetSerialized(dials, "dial" + i, dial);
            SetSerialized(dials, "text" + i, MakeText("Digit", dial.transform));
        }
        dials.controlPrompts = new[] { MakePrompt("Prompt Confirm", ui.transform, "Confirm").transform };
        Host.MakePrefab(ui);
        return ui;
    }

    /// <summary>The tutorial prompt, which builds its control prompt when shown.</summary>
    public static GameObject TutorialPromptPrefab()
    {
        GameObject promptUI = MakeUI("Tutorial Prompt", null);
        promptUI.AddComponent<UITutorialPrompt>();
        Host.MakePrefab(promptUI);
        return promptUI;
    }

    // ---- credits and demo_end ----

    /// <summary>A timeline asset: the director plays it for its length.</summary>
    public class Timeline : UnityEngine.Playables.PlayableAsset
    {
        /// <summary>
        /// The seconds the director plays; duration returns this value unchanged, so a length of 60
        /// makes a 60 s timeline.
        /// </summary>
        public double length;

        public override double duration
        {
            get { return length; }
        }
    }

    /// <summary>The end credits: the results texts and the credits timeline.</summary>
    public static void Credits()
    {
        InputManagerObject();
        Canvas canvas = MakeCanvas("Credits Canvas");
        EndCredits credits = canvas.gameObject.AddComponent<EndCredits>();
        // The director plays a 60 s Timeline, and five credit texts are made as Credit 1 to Credit
        // 5.
        canvas.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>().playableAsset = new Timeline { length = 60 };
        credits.creditTexts = new Text[5];
        for (int i = 0; i < credits.creditTexts.Length; i++)
            credits.creditTexts[i] = MakeText("Credit " + (i + 1), canvas.transform);
        credits.resultsText = MakeText("Results", canvas.transform);
        credits.timeText = MakeText("Total Time", canvas.transform);
        credits.tapesText = MakeText("Tapes Found", canvas.transform);
        credits.continueText = MakeText("Continue", canvas.transform);
    }

    /// <summary>The end of the demo: a menu whose button quits.</summary>
    public static void DemoEnd()
    {
        InputManagerObject();
        Canvas menuCanvas = MakeCanvas("Menu Canvas");
        UIDemoMenu menu = menuCanvas.gameObject.AddComponent<UIDemoMenu>();
        menu.menuCanvas = menuCanvas;
        // The overlay canvas is a separate root canvas; the only button is Quit, which calls the
        // menu's QuitGame.
        menu.overlayCanvas = MakeCanvas("Overlay Canvas");
        menu.quitGame = MakeButton("Quit", menuCanvas.transform, menu.QuitGame);
    }
}

/*
 * Tests that drive the options menu from the main menu and the pause menu. They check that each
 * control reaches its setting at once, that Cancel restores the values from opening, that Defaults
 * resets, and that Apply writes the settings file through ES2 and reloads the menu in the new
 * language for the next boot. Further tests cover the language tables, fallbacks for a missing tag
 * or an unknown language, and pausing. Pausing from the menu or the Steam overlay must stop time,
 * audio and game input, and then give them back. Each test boots a scene through Host and reaches
 * the running game through gc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Rewired.UI.ControlMapper;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : GameTest
{
    /// <summary>
    /// Clicks the main menu's Options button and runs one frame before handing back the menu, so
    /// callers returning to the main menu must also let a frame pass before calling this again.
    /// </summary>
    static UIOptionsMenu OpenFromMainMenu()
    {
        UIMainMenu menu = Find<UIMainMenu>();
        menu.options.onClick.Invoke();
        Frame();
        return menu.optionsMenu;
    }

    [Fact]
    public void J5_OptionsReachTheirTargetsAndApplyCancelDefaultsControlsWork()
    {
        Host.StartIn("main_menu");
        Frame();
        OptionsManager options = gc.options;
        UIMainMenu menu = Find<UIMainMenu>();
        UIOptionsMenu o = OpenFromMainMenu();
        Assert.False(menu.gameObject.activeSelf);
        // The slider's range is 0 to Length - 1, so its value is an index into Screen.resolutions;
        // index 0 is the 800-wide mode checked below.
        Assert.Equal(Screen.resolutions.Length - 1, o.resolutionSlider.maxValue);
        Assert.Equal("1920x1080", o.resolutionText.text);
        Assert.Equal(0.8f, o.musicSlider.value);
        Assert.Equal("Sound Effects", o.sfxLabel.text);

        // Setting a slider value raises its change event, so every control here reaches
        // OptionsManager, the audio listener or the music source without Apply.
        o.resolutionSlider.value = 0;
        Assert.Equal(800, options.resolution.width);
        o.sfxSlider.value = 0.4f;
        Assert.Equal(0.4f, AudioListener.volume);
        o.musicSlider.value = 0.3f;
        Assert.Equal(0.3f, gc.music.audioSource.volume);
        o.brightnessSlider.value = 1.5f;
        o.sensitivitySlider.value = 80;
        o.subtitleToggle.isOn = false;
        o.fullscreenToggle.isOn = false;
        Assert.Equal((1.5f, 80f, false, false), (options.brightness, options.lookSensitivity, options.subtitlesEnabled, options.fullscreen));
        List<string> shown = new List<string>();
        // Five presses walk the whole cycle and wrap back to English, each showing the language's
        // own name beside the enum value it sets.
        for (int i = 0; i < 5; i++)
        {
            o.languageButton.onClick.Invoke();
            shown.Add(o.languageText.text + ":" + options.currentLanguage);
        }
        Assert.Equal(new[] { "Français:French", "Deutsch:German", "русский:Russian", "Español:Spanish", "English:English" }, shown);

        // Cancel gives back the snapshot taken on opening and reloads the menu.
        o.languageButton.onClick.Invoke();
        // The extra language press just before Cancel is also undone: the restored tuple still
        // ends in English.
        o.cancelButton.onClick.Invoke();
        Assert.Equal((1f, 1f, 0.8f, 50f, true, OptionsManager.Language.English),
            (options.brightness, AudioListener.volume, gc.music.audioSource.volume, options.lookSensitivity, options.subtitlesEnabled, options.currentLanguage));
        Assert.True(menu.gameObject.activeSelf);
        // Cancel writes nothing, so no options file exists yet when Apply is tested below.
        Assert.False(ES2.Exists(gc.save.optionsFileName));
        // The frame lets the main menu come back before OpenFromMainMenu clicks its button again.
        Frame();

        // Defaults resets the changed values and shows them.
        o = OpenFromMainMenu();
        o.sfxSlider.value = 0.2f;
        // Defaults has no field on the menu and is found as the child named "Defaults".
        o.transform.Find("Defaults").GetComponent<Button>().onClick.Invoke();
        Assert.Equal((1f, 1f, 1f), (options.sfxVolume, o.sfxSlider.value, AudioListener.volume));

        // Apply writes the settings file and reloads the menu in the new language.
        o.languageButton.onClick.Invoke();
        o.languageButton.onClick.Invoke();
        o.musicSlider.value = 0.5f;
        o.applyButton.onClick.Invoke();
        Assert.True(ES2.Exists(gc.save.optionsFileName));
        Frame();
        // The frame lets the reloaded main menu take the new language before its New Game label is
        // read.
        Assert.Equal("Neues Spiel", Find<UIMainMenu>().newGame.GetComponentInChildren<Text>().text);

        // The next boot reads the file.
        Host.StartIn("main_menu");
        Frame();
        Assert.NotSame(options, gc.options);
        Assert.Equal((0.5f, OptionsManager.Language.German), (gc.options.musicVolume, gc.options.currentLanguage));
        Assert.Equal(0.5f, gc.music.audioSource.volume);
        Assert.Equal("Neues Spiel", Find<UIMainMenu>().newGame.GetComponentInChildren<Text>().text);

        // From the pause menu in game: brightness at once, sensitivity and subtitles on Apply.
        Find<UIMainMenu>().newGame.onClick.Invoke();
        // The 4.7 seconds let the new game reach the compound before the pause menu is looked up;
        // the other tests wait the same span.
        Run(4.7f);
        UIPauseMenu pause = Find<UIPauseMenu>();
        Press("Pause");
        pause.options.onClick.Invoke();
        Frame();
        o = pause.optionsMenu;
        Assert.True(o.gameObject.activeSelf);
        // The brightness label is in German, so the applied language carries from the menu scene
        // into play.
        Assert.Equal("Helligkeit", o.brightnessLabel.text);
        o.brightnessSlider.value = 0.6f;
        // Brightness reaches BrightnessEffect as soon as the slider moves, while sensitivity and
        // subtitles are only checked after Apply.
        Assert.Equal(0.6f, Find<BrightnessEffect>()._Brightness);
        o.sensitivitySlider.value = 80;
        o.subtitleToggle.isOn = false;

        // Controls opens the mapper; closing it returns to the options.
        o.remapKeyboardButton.onClick.Invoke();
        ControlMapper mapper = Find<ControlMapper>();
        Assert.True(mapper.isOpen);
        Assert.False(o.gameObject.activeSelf);
        mapper.Close(true);
        Assert.True(o.gameObject.activeSelf);
        // Closing the mapper puts selection back on the resolution slider, so gamepad navigation
        // resumes inside the options.
        Assert.Same(o.resolutionSlider.gameObject, EventSystem.current.currentSelectedGameObject);

        o.applyButton.onClick.Invoke();
        // The slider's 80 is read back as 0.8 on player 0's input behavior 0, that is divided by
        // 100, compared to four decimal places.
        Assert.Equal(0.8f, ReInput.players.GetPlayer(0).controllers.maps.GetInputBehavior(0).mouseXYAxisSensitivity, 4);
        Assert.False(gc.dialogue.subtitlesEnabled);
        Assert.False(o.gameObject.activeSelf);
        // Apply from the pause menu closes the options and shows the pause menu again with Resume
        // selected, without leaving the compound.
        Assert.True(pause.gameObject.activeSelf);
        Assert.Same(pause.resumeGame.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.Equal("compound", ActiveScene);
    }

    [Fact]
    public void J6_AppliedLanguageReachesTheTableAndManagedStrings()
    {
        // A managed text in the menu, showing the English text it was made with.
        Host.RegisterScene("main_menu", () =>
        {
            Scenes.MainMenu();
            Scenes.MakeText("Managed", null, "Quit").gameObject.AddComponent<UIManagedText>().textStringID = "menu_quit";
        });
        Host.StartIn("main_menu");
        Frame();

        UIOptionsMenu o = OpenFromMainMenu();
        // One press from English selects French.
        o.languageButton.onClick.Invoke();
        o.applyButton.onClick.Invoke();
        Assert.Equal("Quitter", gc.strings.GetString("menu_quit"));
        Assert.Same(gc.strings.gameText_Fr, gc.strings.currentLanguageFile);
        // The managed text is only checked after a short run, giving it time to pick up the
        // applied table.
        Run(0.1f);
        Assert.Equal("Quitter", Find<UIManagedText>().text.text);
        Assert.Equal("Nouvelle partie", Find<UIMainMenu>().newGame.GetComponentInChildren<Text>().text);

        // Objects of the game registered in the compound take the table at the end of its first frame.
        Find<UIMainMenu>().newGame.onClick.Invoke();
        Run(4.7f);
        // The save message and the pause menu's Resume label, made in the compound, show French
        // without the menu being opened again.
        Assert.Equal("Partie sauvegardée", Find<SaveMessage>().savedTextUI.text);
        Assert.Equal("Reprendre", Find<UIPauseMenu>().resumeGameLabel.text);
        // An unknown id gives null rather than the id or an empty string.
        Assert.Null(gc.strings.GetString("no_such_id"));
    }

    /// <summary>A one-page note in front of the player, with its reading screen.</summary>
    static void NoteInView()
    {
        GameObject go = Scenes.Make("Note");
        go.transform.position = new Vector3(0f, 1.6f, 1.5f);
        go.AddComponent<BoxCollider>();
        Mesh(go);
        go.AddComponent<AudioSource>().playOnAwake = false;
        go.AddComponent<Toast>();
        NotePage page = go.AddComponent<NotePage>();
        page.pageNum = 1;
        page.textID = "note_page_2";
        Note note = go.AddComponent<Note>();
        note.displayNameID = "note_name";
        note.unreadableTextID = "note_unreadable";
        note.noteUI = Scenes.NotePrefab();
        note.methodToTrigger = "";
    }

    /// <summary>
    /// Checks every effect of pausing together, in either direction: player state, time scale,
    /// audio pause, the menu canvas, the swap between the UI and Default input maps, and the cursor
    /// lock.
    /// </summary>
    static void AssertPaused(UIPauseMenu pause, bool paused)
    {
        Assert.Equal(paused ? PlayerStateManager.PlayerState.Paused : PlayerStateManager.PlayerState.Normal, gc.pc.state.GetCurrentState());
        Assert.Equal(paused ? 0f : 1f, Time.timeScale);
        Assert.Equal(paused, AudioListener.pause);
        Assert.Equal(paused, pause.menuCanvas.enabled);
        Assert.Equal(paused, InputHost.IsMapEnabled("UI"));
        Assert.Equal(!paused, InputHost.IsMapEnabled("Default"));
        Assert.Equal(paused ? CursorLockMode.None : CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void J7_PauseStopsTheGameAndGivesItBack()
    {
        // Running is set before the game starts because, as the last test shows, the overlay is
        // only heard when it is up at boot.
        SteamClientStandIn.Running = true;
        Host.RegisterScene("compound", () => { Scenes.Compound(); NoteInView(); });
        StartNewGame();
        UIPauseMenu pause = Find<UIPauseMenu>();
        AssertPaused(pause, false);
        Press("Pause");
        AssertPaused(pause, true);
        Assert.Same(pause.resumeGame.gameObject, EventSystem.current.currentSelectedGameObject);
        // With the time scale at 0, a second of running must not add to the game's play time.
        float played = gc.totalTimeThisGame;
        Run(1f);
        Assert.Equal(played, gc.totalTimeThisGame);
        Press("Pause");
        AssertPaused(pause, false);
        Press("Pause");
        // Resume gives the same result as a second Pause press.
        pause.resumeGame.onClick.Invoke();
        AssertPaused(pause, false);

        // The open inventory and a note being read hold input: Pause does nothing.
        Press("Inventory");
        Press("Pause");
        // The player stays in NoInput and the pause canvas stays off while the inventory is open.
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, gc.pc.state.GetCurrentState());
        Assert.False(pause.menuCanvas.enabled);
        Press("Inventory");
        // Interact opens the note placed by NoteInView; the second Interact below closes it and
        // restores normal play.
        Press("Interact");
        Assert.NotNull(Find<UINote>());
        Press("Pause");
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, gc.pc.state.GetCurrentState());
        Assert.Equal(1f, Time.timeScale);
        Press("Interact");
        AssertPaused(pause, false);

        // The Steam overlay pauses and resumes the game (without the menu).
        SteamClientStandIn.RaiseOverlay(true);
        Assert.Equal(PlayerStateManager.PlayerState.Paused, gc.pc.state.GetCurrentState());
        Assert.Equal(0f, Time.timeScale);
        SteamClientStandIn.RaiseOverlay(false);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, gc.pc.state.GetCurrentState());
        Assert.Equal(1f, Time.timeScale);

        // Quit from the pause menu asks the application to quit.
        pause.quitGame.onClick.Invoke();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LanguageTables_HoldTheEnglishIdsAndReadIntoAClearedTable()
    {
        Host.StartIn("main_menu");
        Frame();
        StringManager strings = gc.strings;
        // The English ids, sorted, are taken from the table loaded at boot and serve as the
        // reference for every language.
        string[] english = strings.gameStrings.Keys.OrderBy(k => k).ToArray();
        foreach (OptionsManager.Language language in Enum.GetValues(typeof(OptionsManager.Language)))
        {
            // Both the stored language and ChangeLanguage are set, so the table is reloaded for
            // each enum value in turn.
            gc.options.currentLanguage = language;
            gc.options.ChangeLanguage(language);
            Assert.NotNull(strings.currentLanguageFile);
            // Every language must hold exactly the English ids, with no empty text.
            Assert.Equal(english, strings.gameStrings.Keys.OrderBy(k => k).ToArray());
            Assert.DoesNotContain(strings.gameStrings.Values, string.IsNullOrEmpty);
        }
        Assert.Equal("Búnker", strings.GetString("map_bunker"));
        // A value outside the enum, here 9, falls back to the English file.
        Assert.Same(strings.gameText_Eng, strings.GetLanguageFile((OptionsManager.Language)9));

        // Reading into a filled table throws on the first repeated id, hence the clearing.
        Assert.Throws<ArgumentException>(() => strings.ReadStringsFromFile(strings.currentLanguageFile));

        // A missing id and an empty text both give null.
        strings.gameStrings.Clear();
        // A two-entry table read into the cleared dictionary: one id with empty text, one with
        // "x".
        strings.ReadStringsFromFile(new TextAsset("<strings><string id=\"blank\"></string><string id=\"set\">x</string></strings>"));
        Assert.Equal("x", strings.GetString("set"));
        Assert.Null(strings.GetString("blank"));
        // menu_quit is absent because the table was cleared before this read.
        Assert.Null(strings.GetString("menu_quit"));
    }

    [Fact]
    public void Settings_FallBackToEnglishAndDefaultsKeepScreenAndLanguage()
    {
        Host.StartIn("main_menu");
        Frame();
        OptionsManager options = gc.options;
        string file = gc.save.optionsFileName;

        // A settings file without the language tag gives English.
        options.currentLanguage = OptionsManager.Language.Russian;
        options.musicVolume = 0.25f;
        // Saving and then deleting only the language tag leaves the other values to load, as the
        // 0.25 music volume shows.
        options.SaveOptions();
        ES2.Delete(file + "?tag=currentLanguage");
        options.LoadSettingsFromFile();
        Assert.Equal((0.25f, OptionsManager.Language.English), (options.musicVolume, options.currentLanguage));

        // Defaults leave the resolution, fullscreen and language.
        options.currentLanguage = OptionsManager.Language.Spanish;
        options.fullscreen = false;
        // The resolution set here must survive ApplyDefaults, while the sfx volume goes back to 1.
        options.ChangeResolution(800, 600, 60);
        options.sfxVolume = 0.1f;
        options.ApplyDefaults();
        Assert.Equal((1f, OptionsManager.Language.Spanish, false, 800),
            (options.sfxVolume, options.currentLanguage, options.fullscreen, options.resolution.width));

        // A language outside the five stays as it is when cycled.
        UIOptionsMenu o = OpenFromMainMenu();
        // Writing an unknown value straight into the menu shows that a press keeps it, shows
        // "Language Missing", and passes the value on to OptionsManager.
        o.languageValue = (OptionsManager.Language)7;
        o.languageButton.onClick.Invoke();
        Assert.Equal("Language Missing", o.languageText.text);
        Assert.Equal((OptionsManager.Language)7, options.currentLanguage);
    }

    [Fact]
    public void SteamOverlay_PausesOnlyInPlayFromNormalWithSteamUpAtStart()
    {
        // Steam switched on after the boot: nothing listens to the overlay.
        StartNewGame();
        // Running is switched on after the boot here, so the overlay event below leaves the player
        // in Normal.
        SteamClientStandIn.Running = true;
        SteamClientStandIn.RaiseOverlay(true);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, gc.pc.state.GetCurrentState());

        // Up at the boot: the menu ignores the overlay, and so does play while input is held.
        Host.StartIn("main_menu");
        Frame();
        // With Steam up at this boot, the main menu still keeps the time scale at 1 when the
        // overlay opens.
        SteamClientStandIn.RaiseOverlay(true);
        Assert.Equal(1f, Time.timeScale);
        // The overlay is closed before starting the game so the later raises start from a closed
        // state.
        SteamClientStandIn.RaiseOverlay(false);
        Find<UIMainMenu>().newGame.onClick.Invoke();
        Run(4.7f);
        Press("Inventory");
        // With the inventory open the player stays in NoInput and time keeps running.
        SteamClientStandIn.RaiseOverlay(true);
        Assert.Equal(PlayerStateManager.PlayerState.NoInput, gc.pc.state.GetCurrentState());
        Assert.Equal(1f, Time.timeScale);
        Press("Inventory");
        SteamClientStandIn.RaiseOverlay(false);
        Assert.Equal(PlayerStateManager.PlayerState.Normal, gc.pc.state.GetCurrentState());
        // Only from Normal in play does the overlay pause the game.
        SteamClientStandIn.RaiseOverlay(true);
        Assert.Equal(PlayerStateManager.PlayerState.Paused, gc.pc.state.GetCurrentState());
    }
}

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
        Assert.Equal(Screen.resolutions.Length - 1, o.resolutionSlider.maxValue);
        Assert.Equal("1920x1080", o.resolutionText.text);
        Assert.Equal(0.8f, o.musicSlider.value);
        Assert.Equal("Sound Effects", o.sfxLabel.text);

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
        for (int i = 0; i < 5; i++)
        {
            o.languageButton.onClick.Invoke();
            shown.Add(o.languageText.text + ":" + options.currentLanguage);
        }
        Assert.Equal(new[] { "Français:French", "Deutsch:German", "русский:Russian", "Español:Spanish", "English:English" }, shown);

        // Cancel gives back the snapshot taken on opening and reloads the menu.
        o.languageButton.onClick.Invoke();
        o.cancelButton.onClick.Invoke();
        Assert.Equal((1f, 1f, 0.8f, 50f, true, OptionsManager.Language.English),
            (options.brightness, AudioListener.volume, gc.music.audioSource.volume, options.lookSensitivity, options.subtitlesEnabled, options.currentLanguage));
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(ES2.Exists(gc.save.optionsFileName));
        Frame();

        // Defaults resets the changed values and shows them.
        o = OpenFromMainMenu();
        o.sfxSlider.value = 0.2f;
        o.transform.Find("Defaults").GetComponent<Button>().onClick.Invoke();
        Assert.Equal((1f, 1f, 1f), (options.sfxVolume, o.sfxSlider.value, AudioListener.volume));

        // Apply writes the settings file and reloads the menu in the new language.
        o.languageButton.onClick.Invoke();
        o.languageButton.onClick.Invoke();
        o.musicSlider.value = 0.5f;
        o.applyButton.onClick.Invoke();
        Assert.True(ES2.Exists(gc.save.optionsFileName));
        Frame();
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
        Run(4.7f);
        UIPauseMenu pause = Find<UIPauseMenu>();
        Press("Pause");
        pause.options.onClick.Invoke();
        Frame();
        o = pause.optionsMenu;
        Assert.True(o.gameObject.activeSelf);
        Assert.Equal("Helligkeit", o.brightnessLabel.text);
        o.brightnessSlider.value = 0.6f;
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
        Assert.Same(o.resolutionSlider.gameObject, EventSystem.current.currentSelectedGameObject);

        o.applyButton.onClick.Invoke();
        Assert.Equal(0.8f, ReInput.players.GetPlayer(0).controllers.maps.GetInputBehavior(0).mouseXYAxisSensitivity, 4);
        Assert.False(gc.dialogue.subtitlesEnabled);
        Assert.False(o.gameObject.activeSelf);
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
        o.languageButton.onClick.Invoke();
        o.applyButton.onClick.Invoke();
        Assert.Equal("Quitter", gc.strings.GetString("menu_quit"));
        Assert.Same(gc.strings.gameText_Fr, gc.strings.currentLanguageFile);
        Run(0.1f);
        Assert.Equal("Quitter", Find<UIManagedText>().text.text);
        Assert.Equal("Nouvelle partie", Find<UIMainMenu>().newGame.GetComponentInChildren<Text>().text);

        // Objects of the game registered in the compound take the table at the end of its first frame.
        Find<UIMainMenu>().newGame.onClick.Invoke();
        Run(4.7f);
        Assert.Equal("Partie sauvegardée", Find<SaveMessage>().savedTextUI.text);
        Assert.Equal("Reprendre", Find<UIPauseMenu>().resumeGameLabel.text);
        Assert.Null(gc.strings.GetString("no_such_id"));
    }
}

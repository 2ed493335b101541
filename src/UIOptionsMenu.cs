/*
 * Drives the options screen, which edits the shared options object on GameController.gc live while
 * the menu is open. GenerateOptionsMenu snapshots the current options into the prev fields and
 * loads them into the sliders, toggles and language label. Each Update handler then writes its
 * control's value straight to the options as it changes. Apply applies and saves, Cancel writes
 * the snapshot back and applies it, and both return to the pause canvas. The resolution slider
 * holds an index into Screen.resolutions, so GenerateResolutionSlider must run before the other
 * resolution methods.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using Rewired;
using Rewired.UI.ControlMapper;

public class UIOptionsMenu : MonoBehaviour
{
    /// <summary>
    /// Holds an index into resolutionArray, not a pixel size.
    /// </summary>
    public Slider resolutionSlider;
    public Slider brightnessSlider;
    public Slider sfxSlider;
    public Slider musicSlider;
    public Slider sensitivitySlider;
    /// <summary>
    /// Snapshot taken by GenerateOptionsMenu; RevertOptions writes these back when the menu is
    /// cancelled.
    /// </summary>
    public float prevSFXValue;
    public float prevBrightnessValue;
    public float prevMusicValue;
    public float prevSensitivityValue;
    public Text resolutionText;
    public Text brightnessText;
    public Text sfxText;
    public Text musicText;
    public Text sensitivityText;
    public Text languageText;

    public Text optionsLabel;
    public Text resolutionLabel;
    public Text fullscreenLabel;
    public Text brightnessLabel;
    public Text sfxLabel;
    public Text musicLabel;
    public Text sensitivityLabel;
    public Text subtitlesLabel;
    public Text controlsLabel;
    public Text languageLabel;
    public Text applyLabel;
    public Text revertLabel;
    public Text cancelLabel;

    /// <summary>
    /// Keys passed to GameController.gc.strings.GetString by LoadStrings to fill the matching label
    /// texts.
    /// </summary>
    public string optionsLabelID;
    public string resolutionLabelID;
    public string fullscreenLabelID;
    public string brightnessLabelID;
    public string sfxLabelID;
    public string musicLabelID;
    public string sensitivityLabelID;
    public string subtitlesLabelID;
    public string controlsLabelID;
    public string languageLabelID;
    public string applyLabelID;
    public string revertLabelID;
    public string cancelLabelID;

    /// <summary>
    /// Filled by GenerateResolutionSlider and indexed by the slider value in every other resolution
    /// method.
    /// </summary>
    private Resolution[] resolutionArray;
    public Toggle fullscreenToggle;
    public Toggle subtitleToggle;
    public bool prevFullScreenValue;
    public bool fullScreenValue;
    public bool prevSubtitleValue;
    public bool subtitleValue;
    public OptionsManager.Language languageValue;
    public OptionsManager.Language prevLanguageValue;
    public Button remapGamepadButton;
    public Button remapKeyboardButton;
    public Button applyButton;
    public Button cancelButton;
    public Button languageButton;
    public Image fadeToBlackImage;
    public Canvas optionsCanvas;
    public Canvas pauseCanvas;
    public ControlMapper controlMapper;

    // Start is called before the first frame update
    void Start()
    {
            // Labels are localised once, at Start.
            LoadStrings();

    }

    void LateUpdate () {
        // Clicking empty space clears the UI selection. The resolution slider is then reselected
        // so gamepad and keyboard navigation keep a focused control.
        if(optionsCanvas.enabled && Input.GetMouseButtonUp(0) && EventSystem.current.currentSelectedGameObject == null)
        resolutionSlider.Select();
    }

    /// <summary>
    /// The snapshot is taken before any control is touched, so it holds the options as they were
    /// when the menu opened. Each value label is set by hand from its control.
    /// </summary>
    public void GenerateOptionsMenu() {
        prevFullScreenValue = GameController.gc.options.fullscreen;
        prevBrightnessValue = GameController.gc.options.brightness;
        prevSFXValue = GameController.gc.options.sfxVolume;
        prevMusicValue = GameController.gc.options.musicVolume;
        prevSensitivityValue = GameController.gc.options.lookSensitivity;
        prevSubtitleValue = GameController.gc.options.subtitlesEnabled;
        prevLanguageValue = GameController.gc.options.currentLanguage;

        // The resolution slider is rebuilt on each opening, so the list reflects
        // Screen.resolutions at that moment.
        GenerateResolutionSlider();
        fullscreenToggle.isOn = prevFullScreenValue;
        brightnessSlider.value = prevBrightnessValue;
        brightnessText.text = brightnessSlider.value.ToString();
        sfxSlider.value = prevSFXValue;
        sfxText.text = sfxSlider.value.ToString();
        musicSlider.value = prevMusicValue;
        musicText.text = musicSlider.value.ToString();
        sensitivitySlider.value = prevSensitivityValue;
        sensitivityText.text = sensitivitySlider.value.ToString();
        subtitleToggle.isOn = prevSubtitleValue;
        languageValue = prevLanguageValue;
        languageText.text = GetLanguageLabelFromValue(languageValue);

        resolutionSlider.Select();
    }

    /// <summary>
    /// The slider range is 0 to count-1; with 5 resolutions it runs 0 to 4. It starts on the entry
    /// that matches the current screen size, or on 0 if none matches.
    /// </summary>
    public void GenerateResolutionSlider()
    {
        resolutionArray = Screen.resolutions;
        int resolutionCount = resolutionArray.Length;
        resolutionSlider.minValue = 0;
        resolutionSlider.maxValue = resolutionCount-1;
        resolutionSlider.value = GetValueFromResolution(UnityEngine.Screen.currentResolution.width, UnityEngine.Screen.currentResolution.height);
        resolutionText.text = GetResolutionSliderText((int)resolutionSlider.value);
    }

    public void UpdateResolutionSlider() {
        resolutionText.text = GetResolutionSliderText((int)resolutionSlider.value);
        // Only the chosen Resolution is stored in the options; this method does not change the
        // screen itself.
        GameController.gc.options.resolution = resolutionArray[(int)resolutionSlider.value];
    }

    /// <summary>
    /// Linear search that matches on width and height only, so the first entry of a given size wins
    /// whatever its other fields hold. If nothing matches, it logs and falls back to index 0.
    /// </summary>
    public int GetValueFromResolution(int width, int height) {
        for (int i = 0; i < resolutionArray.Length; i++) {
            if (resolutionArray[i].width == width && resolutionArray[i].height == height)
                return i;
        }
        Debug.Log(width + "x" + height + "not found in array.");
        return 0;
    }

    /// <summary>
    /// Formats the entry as width x height, for example "1920x1080".
    /// </summary>
    public string GetResolutionSliderText(int sliderValue) {
        return (resolutionArray[sliderValue].width) + "x" + (resolutionArray[sliderValue].height);
    }

    /// <summary>
    /// Each of these handlers pushes its control's value to the options at once. Cancel undoes
    /// these changes through RevertOptions.
    /// </summary>
    public void UpdateFullscreenToggle() {
        GameController.gc.options.ChangeFullScreen(fullscreenToggle.isOn);
    }

    public void UpdateBrightnessSlider() {
        brightnessText.text = brightnessSlider.value.ToString();
        GameController.gc.options.ChangeBrightness(brightnessSlider.value);
    }

    public void UpdateSFXSlider() {
        sfxText.text = sfxSlider.value.ToString();
        GameController.gc.options.ChangeSFXVolume(sfxSlider.value);
    }

    public void UpdateMusicSlider() {
        musicText.text = musicSlider.value.ToString();
        GameController.gc.options.ChangeMusicVolume(musicSlider.value);
    }

    public void UpdateSensitivitySlider() {
        sensitivityText.text = sensitivitySlider.value.ToString();
        GameController.gc.options.ChangeLookSensitivity(sensitivitySlider.value);
    }

    public void UpdateSubtitlesToggle() {
        GameController.gc.options.subtitlesEnabled = subtitleToggle.isOn;
    }

    /// <summary>
    /// The ControlMapper is looked up once, then cached. The options canvas is hidden while the
    /// mapper is open, and OnCloseControlMapper shows it again.
    /// </summary>
    public void OnClickControlsButton() {
        if (controlMapper == null)
        {
            controlMapper = FindObjectOfType<ControlMapper>();
        }
        
        optionsCanvas.gameObject.SetActive(false);
        controlMapper.Open();
    }

    // used with an action by the control mapper 
    public void OnCloseControlMapper()
    {
        optionsCanvas.gameObject.SetActive(true);
        // Restores a focused control for gamepad and keyboard navigation after the mapper closes.
        resolutionSlider.Select();
    }

    /// <summary>
    /// Cycles through English, French, German, Russian and Spanish, then wraps back to English. Any
    /// other value stays as it is. The choice is written to the options at once, like the sliders.
    /// </summary>
    public void CycleSelectedLanguage() {
        switch (languageValue) {
            case OptionsManager.Language.English:
                languageValue = OptionsManager.Language.French;
                break;
            case OptionsManager.Language.French:
                languageValue = OptionsManager.Language.German;
                break;
            case OptionsManager.Language.German:
                languageValue = OptionsManager.Language.Russian;
                break;
            case OptionsManager.Language.Russian:
                languageValue = OptionsManager.Language.Spanish;
                break;
            case OptionsManager.Language.Spanish:
                languageValue = OptionsManager.Language.English;
                break;
            default:
                break;
        }
        languageText.text = GetLanguageLabelFromValue(languageValue);
        GameController.gc.options.currentLanguage = languageValue;
    }

    /// <summary>
    /// Each language is named in its own language. A value outside the five cases gives "Language
    /// Missing".
    /// </summary>
    public string GetLanguageLabelFromValue(OptionsManager.Language language) {
        switch (language) {
            case OptionsManager.Language.English:
                return "English";
            case OptionsManager.Language.French:
                return "Français";
            case OptionsManager.Language.German:
                return "Deutsch";
            case OptionsManager.Language.Russian:
                return "русский";
            case OptionsManager.Language.Spanish:
                return "Español";
        }
        return "Language Missing";
    }

    /// <summary>
    /// Applies and saves the live options before leaving the menu.
    /// </summary>
    public void OnClickApplyButton() {
        GameController.gc.options.ApplyOptions();
        GameController.gc.options.SaveOptions();
        CloseOptionsMenu();
    }

    /// <summary>
    /// Regenerating the menu also retakes the snapshot, so a later Cancel goes back to the defaults
    /// rather than to the values from before the menu opened.
    /// </summary>
    public void OnClickDefaultsButton() {
        GameController.gc.options.ApplyDefaults();
        GenerateOptionsMenu();
    }

    public void OnClickCancelButton() {
        RevertOptions();
        CloseOptionsMenu();
    }

    /// <summary>
    /// Restores every snapshotted field and applies them. Resolution is not part of the snapshot
    /// and stays as the slider last set it.
    /// </summary>
    public void RevertOptions() {
        GameController.gc.options.fullscreen = prevFullScreenValue;
        GameController.gc.options.brightness = prevBrightnessValue;
        GameController.gc.options.sfxVolume = prevSFXValue;
        GameController.gc.options.musicVolume = prevMusicValue;
        GameController.gc.options.lookSensitivity = prevSensitivityValue;
        GameController.gc.options.subtitlesEnabled = prevSubtitleValue;
        GameController.gc.options.currentLanguage = prevLanguageValue;
        GameController.gc.options.ApplyOptions();
    }

    /// <summary>
    /// Returns to the previous screen and focuses its first button. In the "main_menu" scene that
    /// is UIMainMenu's new game button, and elsewhere it is UIPauseMenu's resume button.
    /// </summary>
    public void CloseOptionsMenu() {
        optionsCanvas.gameObject.SetActive(false);
        pauseCanvas.gameObject.SetActive(true);

        if (SceneManager.GetActiveScene().name == "main_menu")
            FindObjectOfType<UIMainMenu>().newGame.Select();
        else
            FindObjectOfType<UIPauseMenu>().resumeGame.Select();
    }

    // uses coroutine
    public IEnumerator FadeToBlack(float length)
    {
            // Raises alpha to elapsed / length each frame, with Lerp clamping it at 1. With length
            // 2 at 60 frames per second, the fade finishes after about 120 frames. It uses scaled
            // time, so it advances only while Time.timeScale is above zero.
            Color initColor = new Color(0, 0, 0, 0);
            fadeToBlackImage.color = initColor;
            fadeToBlackImage.enabled = true;

            Debug.Log("Fading to Black");
            float timeSinceStarted = 0f;
            while (fadeToBlackImage.color.a < 1f)
            {
                timeSinceStarted += Time.deltaTime;
                float perc = timeSinceStarted / length;

                float alpha = Mathf.Lerp(0f, 1f, perc);
                Color color = new Color(0, 0, 0, alpha);
                fadeToBlackImage.color = color;
                yield return null;
            }
    }

            public IEnumerator FadeFromBlack()
            {
                // Lowers alpha by 0.01 per frame, so a full fade takes about 100 frames whatever
                // the frame rate. The image is disabled once it reaches zero alpha.
                Color initColor = new Color(0, 0, 0, 1);
                fadeToBlackImage.color = initColor;
                fadeToBlackImage.enabled = true;
                Debug.Log("Fading from Black");
                while (fadeToBlackImage.color.a > 0f)
                {
                    Color color = new Color(0, 0, 0, fadeToBlackImage.color.a - 0.01f);
                    fadeToBlackImage.color = color;
                    yield return null;
                }
                fadeToBlackImage.enabled = false;
            }


    /// <summary>
    /// GetComponentInChildren checks the object itself first, so each call sets the text of the
    /// label itself.
    /// </summary>
    public void LoadStrings() {
        optionsLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(optionsLabelID);                
        resolutionLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(resolutionLabelID);                
        fullscreenLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(fullscreenLabelID);                
        brightnessLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(brightnessLabelID);                
        sfxLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(sfxLabelID);                
        musicLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(musicLabelID);                
        subtitlesLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(subtitlesLabelID);                
        sensitivityLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(sensitivityLabelID); 
        controlsLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(controlsLabelID);     
        applyLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(applyLabelID);                
        revertLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(revertLabelID);
        cancelLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(cancelLabelID);
        languageLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(languageLabelID);                                                                                        
    }

}

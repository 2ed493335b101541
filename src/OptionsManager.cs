/*
 * Holds the player's graphics, audio, control and language settings, applies them to the engine
 * and managers, and persists them in a separate options file. Resolution, fullscreen and
 * sensitivity changes only store values until an Apply method runs, while volume changes take
 * effect at once; ApplyOptionsOnStart reapplies settings after a scene load, reloading strings in
 * the main menu and setting look sensitivity and camera brightness elsewhere. LoadSettingsFromFile
 * falls back to defaults when no file exists, and SaveOptions writes the tags it reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class OptionsManager : MonoBehaviour
{
	public enum Language{
		English,
		French,
		German,
		Russian,
		Spanish
	}
	
	[Header("Graphics")]
	public Resolution resolution;
	public bool fullscreen, defaultFullscreen;
	public float defaultBrightness;
	public float brightness;

	[Header("Audio")]
	public float defaultSFXVolume;
	public float sfxVolume;
	public float defaultMusicVolume;
	public float musicVolume;
	public bool defaultSubtitlesEnabled;
	public bool subtitlesEnabled;


	[Header("Controls")]
	public float defaultLookSensitivity;
	public float lookSensitivity;

	[Header("Language")]
	public Language defaultLanguage;
	public Language currentLanguage;

	/// <summary>
	/// Set by GameController when the compound scene loads; it is only used when that scene is
	/// active.
	/// </summary>
	public BrightnessEffect playerCameraBrightness;

	public void ChangeResolution(int width, int height, int refreshRate)
	{
		resolution.width = width;
		resolution.height = height;
		resolution.refreshRate = refreshRate;
	}

	public void ChangeFullScreen(bool newFullscreen)
	{
		fullscreen = newFullscreen;
	}

	public void ChangeBrightness(float newBrightness)
	{
		brightness = newBrightness;

		// The camera effect exists only in the compound scene, so elsewhere the value is stored
		// for the next ApplyOptionsOnStart.
		if(SceneManager.GetActiveScene().name == "compound")
		{
			playerCameraBrightness.SetBrightness(newBrightness);
		}
	}

	public void ChangeSFXVolume(float newVolume)
	{
		// AudioListener.volume scales all audio, including the music source, so heard music is
		// musicVolume times this: 0.8 and 0.5 give 0.4.
		sfxVolume = newVolume;

		//Use audio listener to globally change the volume of SFX
		AudioListener.volume = sfxVolume;
	}

	public void ChangeMusicVolume(float newVolume)
	{
		musicVolume = newVolume;

		GameController.gc.music.UpdateVolume(musicVolume);
	}

	public void ChangeLookSensitivity(float newSensitivity)
	{
		lookSensitivity = newSensitivity;
	}

	public void ChangeLanguage(Language language)
	{
		// Cleared first because ReadStringsFromFile adds with Dictionary.Add, which throws on a
		// key already present.
		GameController.gc.strings.gameStrings.Clear();
		
		GameController.gc.strings.currentLanguageFile = GameController.gc.strings.GetLanguageFile(currentLanguage);
		GameController.gc.strings.ReadStringsFromFile(GameController.gc.strings.currentLanguageFile);
		
		// Refreshes every registered text object from the new table.
		StartCoroutine(GameController.gc.strings.LoadAllManagedStrings());
	}

	public void ApplyOptionsOnStart()
	{
		AudioListener.volume = sfxVolume;
		GameController.gc.music.UpdateVolume(musicVolume);
		GameController.gc.dialogue.subtitlesEnabled = subtitlesEnabled;

		if(SceneManager.GetActiveScene().name == "main_menu")
		{
			ChangeLanguage(currentLanguage);
		}
		else 
		{
			InputBehavior input = ReInput.players.GetPlayer(0).controllers.maps.GetInputBehavior(0);
			// Stored sensitivity is on a hundredfold scale: 50 becomes a mouse axis multiplier of
			// 0.5.
			input.mouseXYAxisSensitivity = lookSensitivity / 100;
			playerCameraBrightness.SetBrightness(brightness);
		}
	}
	

	public void ApplyOptions()
	{
		Debug.Log("setting res to " + resolution.width + "x" + resolution.height);
		// The resolution fields are only applied here, not on start.
		Screen.SetResolution(resolution.width, resolution.height, fullscreen);
		AudioListener.volume = sfxVolume;
		GameController.gc.music.UpdateVolume(musicVolume);
		GameController.gc.dialogue.subtitlesEnabled = subtitlesEnabled;

		if(SceneManager.GetActiveScene().name == "main_menu")
		{
			ChangeLanguage(currentLanguage);
			// Reloads the menu through the controller's menu load, so that any text already shown
			// picks up the new language.
			GameController.gc.RestartGame();
		}
		else
		{
			InputBehavior input = ReInput.players.GetPlayer(0).controllers.maps.GetInputBehavior(0);
			input.mouseXYAxisSensitivity = lookSensitivity / 100;
			playerCameraBrightness.SetBrightness(brightness);
		}
	}

	/// <summary>
	/// Resets brightness, volumes, subtitles and sensitivity only; resolution, fullscreen and
	/// language keep their values, and nothing is applied until an Apply method runs.
	/// </summary>
	public void ApplyDefaults()
	{
		brightness = defaultBrightness;
		sfxVolume = defaultSFXVolume;
		musicVolume = defaultMusicVolume;
		subtitlesEnabled = defaultSubtitlesEnabled;
		lookSensitivity = defaultLookSensitivity;
	}

	public void LoadSettingsFromFile()
	{
		string settingsFile = GameController.gc.save.optionsFileName;
		
		if(ES2.Exists(settingsFile))
		{
			resolution.width = ES2.Load<int>(settingsFile + "?tag=resolutionX");
			resolution.height = ES2.Load<int>(settingsFile + "?tag=resolutionY");
			resolution.refreshRate = ES2.Load<int>(settingsFile + "?tag=refreshRate");
			fullscreen = ES2.Load<bool>(settingsFile + "?tag=fullscreen");

			brightness = ES2.Load<float>(settingsFile + "?tag=brightness");
			sfxVolume = ES2.Load<float>(settingsFile + "?tag=sfxVolume");
			musicVolume = ES2.Load<float>(settingsFile + "?tag=musicVolume");
			subtitlesEnabled = ES2.Load<bool>(settingsFile + "?tag=subtitlesEnabled");
			lookSensitivity = ES2.Load<float>(settingsFile + "?tag=lookSensitivity");

			// The language tag may be absent from an options file that has the others, in which
			// case English is used.
			if(ES2.Exists(settingsFile + "?tag=currentLanguage"))
			{
				currentLanguage = ES2.Load<Language>(settingsFile + "?tag=currentLanguage");
			}
			else
			{
				currentLanguage = Language.English;
			}
		}
		else
		{
			ApplyDefaults();
			Debug.Log("No options found, defaults loaded");
		}
	}

	public void SaveOptions()
	{
		string settingsFile = GameController.gc.save.optionsFileName;
		
		// Writes Screen's current resolution and fullscreen state as Unity reports them, not the
		// resolution field.
		ES2.Save(Screen.currentResolution.width, settingsFile + "?tag=resolutionX");
		ES2.Save(Screen.currentResolution.height, settingsFile + "?tag=resolutionY");
		ES2.Save(Screen.currentResolution.refreshRate, settingsFile + "?tag=refreshRate");
		ES2.Save(Screen.fullScreen, settingsFile + "?tag=fullscreen");

		ES2.Save(brightness, settingsFile + "?tag=brightness");
		ES2.Save(sfxVolume, settingsFile + "?tag=sfxVolume");
		ES2.Save(musicVolume, settingsFile + "?tag=musicVolume");
		ES2.Save(lookSensitivity, settingsFile + "?tag=lookSensitivity");
		ES2.Save(subtitlesEnabled, settingsFile + "?tag=subtitlesEnabled");
		ES2.Save(currentLanguage, settingsFile + "?tag=currentLanguage");
	}
}

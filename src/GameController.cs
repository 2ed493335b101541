/*
 * Keeps one persistent controller that owns the game's managers, drives scene changes and pausing,
 * and counts tapes and play time. The first instance survives scene loads and takes its managers
 * from its children; later copies destroy themselves. Each scene change subscribes a sceneLoaded
 * handler, then loads the scene; the handler sets up player, options, subtitles and input maps and
 * unsubscribes itself. pc is set only by the compound handlers, and Update, Pause and isPaused
 * read it.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;

public class GameController : MonoBehaviour
{
	public static GameController gc;

	public PlayerController pc;
	public MusicController music;
	public AmbientAudioController ambientAudio;
	public StringManager strings;
	public SaveManager save;
	public DialogueManager dialogue;
	public OptionsManager options;
	public SteamStatsAndAchievements steamStats;
	public GameObject fadeInPrefab;

	/// <summary>
	/// Tape count checked by UnlockTapeAndCheckProgress and saved and loaded by SaveManager.
	/// </summary>
	public int foundTapes;
	/// <summary>
	/// Seconds played in the compound scene, excluding paused time; reset for a new game and
	/// restored from a save.
	/// </summary>
	public float totalTimeThisGame;

	public GameState currentGameState;
	public Image fadeToBlackImage;
	[SerializeField] PlayerStateManager.PlayerState pausedState;

	public enum GameState
	{
		MainMenu,
		Game,
	};

	void Awake()
	{
		Debug.Log(gameObject.name + " waking up");
		
		if(gc == null) {			
			Debug.Log("gc is null, assigning " + gameObject.name);
			DontDestroyOnLoad(gameObject);
			gc = this;
		}
		else if(gc != null && gc != this) {
			Debug.Log("destroying " + gameObject.name);
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so the copy stops here rather than
			// subscribing its own load handler.
			return;
		}

		strings = GetComponentInChildren<StringManager>();
		music = GetComponentInChildren<MusicController>();
		ambientAudio = GetComponentInChildren<AmbientAudioController>();
		save = GetComponentInChildren<SaveManager>();
		dialogue = GetComponentInChildren<DialogueManager>();
		options = GetComponentInChildren<OptionsManager>();
		steamStats = GetComponentInChildren<SteamStatsAndAchievements>();
		
		options.LoadSettingsFromFile();

		// The scene active at first wake decides which handler runs when that scene's sceneLoaded
		// event fires; other scenes get no handler.
		switch(SceneManager.GetActiveScene().name)
		{
			case("main_menu"):
				SceneManager.sceneLoaded += LoadMainMenu;
				break;
			case("compound"):
				SceneManager.sceneLoaded += LoadCompoundNew;
				break;
		}
	}
	
	void Update ()
	{
		if(ReInput.players.GetPlayer(0).GetButtonDown("DebugQuickSave"))
		{
			SaveGame();
		}

		if(ReInput.players.GetPlayer(0).GetButtonDown("DebugQuickLoad"))
		{
			LoadGame();
		}

		// Time counts only in the compound scene and outside the Paused state; the scene check
		// comes first, so pc is only read once a compound handler has set it.
		if(SceneManager.GetActiveScene().name == "compound" && pc.state.GetCurrentState() != PlayerStateManager.PlayerState.Paused)
		{
			totalTimeThisGame += Time.deltaTime;
		}
	}

	void LoadMainMenu(Scene scene, LoadSceneMode mode)
	{
		InstantiateFadeIn(3, 3);
		
		Debug.Log("Load Main Menu called");

		currentGameState = GameState.MainMenu;

		UIMainMenu uiMM = FindObjectOfType<UIMainMenu>();
		uiMM.LoadMainMenu();

		options.ApplyOptionsOnStart();

		// Each handler unsubscribes itself so it runs for one load; the scene-changing methods
		// subscribe again before loading.
		SceneManager.sceneLoaded -= LoadMainMenu;
		
		// Menu scenes read the UI action map, so gameplay input is switched off.
		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "Default");
		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "UI");
	}

	/// <summary>
	/// Fresh start: counters reset to zero and the fade-in is shown straight away.
	/// </summary>
	public void LoadCompoundNew(Scene scene, LoadSceneMode mode)
	{
		InstantiateFadeIn(3, 3);

		currentGameState = GameState.Game;

		GameObject pcObject = GameObject.FindGameObjectWithTag("Player");
		pc = pcObject.GetComponent<PlayerController>();

		options.playerCameraBrightness = pc.playerCamera.GetComponent<BrightnessEffect>();
		options.ChangeBrightness(options.brightness);
		options.ApplyOptionsOnStart();

		Debug.Log(gameObject.name + " assigning reference to pc: " + pc.name);

		pausedState = PlayerStateManager.PlayerState.Normal;

		dialogue.subtitleDisplayer.InitializeSubtitles();

		save.message = GameObject.Find("Save Message").GetComponent<SaveMessage>();

		totalTimeThisGame = 0;
		foundTapes = 0;

		Debug.Log("Load Compound called");
		StartCoroutine(strings.LoadAllManagedStrings());

		SceneManager.sceneLoaded -= LoadCompoundNew;

		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "Default");
		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "UI");
		
		pc.fpcontroller.m_MouseLook.SetCursorLock(true);
	}

	/// <summary>
	/// Unlike LoadCompoundNew, counters are left for the save to fill and the fade-in is deferred
	/// to SaveManager.LoadGame, which shows it after restoring saved objects.
	/// </summary>
	public void LoadCompoundFromSave(Scene scene, LoadSceneMode mode)
	{
		currentGameState = GameState.Game;

		GameObject pcObject = GameObject.FindGameObjectWithTag("Player");
		pc = pcObject.GetComponent<PlayerController>();

		options.playerCameraBrightness = pc.playerCamera.GetComponent<BrightnessEffect>();
		options.ChangeBrightness(options.brightness);
		options.ApplyOptionsOnStart();

		Debug.Log(gameObject.name + " assigning reference to pc: " + pc.name);

		pausedState = PlayerStateManager.PlayerState.Normal;
		dialogue.subtitleDisplayer.InitializeSubtitles();

		save.message = GameObject.Find("Save Message").GetComponent<SaveMessage>();

		Debug.Log("Load Compound called");
		StartCoroutine(strings.LoadAllManagedStrings());
		// Started after the string coroutine; LoadGame yields one frame, so the strings are loaded
		// before saved objects are restored.
		StartCoroutine(save.LoadGame());

		SceneManager.sceneLoaded -= LoadCompoundFromSave;

		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "Default");
		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "UI");
		
		pc.fpcontroller.m_MouseLook.SetCursorLock(true);
	}

	public void NewGame()
	{
		Debug.Log("New Game called");

		SceneManager.sceneLoaded += LoadCompoundNew;
		SceneManager.LoadScene("compound");
	}

	public void SaveGame()
	{
		save.SaveGame();
	}
	
	public void LoadGame()
	{
		// The registry is emptied before the reload so only objects in the new scene, which
		// register in Start, receive OnLoad.
		save.saveObjects.Clear();
		SceneManager.sceneLoaded += LoadCompoundFromSave;
		SceneManager.LoadScene("compound");
	}

	public void Pause()
	{
		pausedState = gc.pc.state.GetCurrentState();
		pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Paused);

		// A zero time scale makes Time.deltaTime zero, halting frame-time movement and the
		// play-time counter; AudioListener.pause halts audio.
		Time.timeScale = 0f;
		AudioListener.pause = true;
	}
	
	public void Unpause()
	{
		pc.state.ChangePlayerState(pausedState);

		Time.timeScale = 1f;
		AudioListener.pause = false;
	}

	public void RestartGame()
	{
		SceneManager.sceneLoaded += LoadMainMenu;
		SceneManager.LoadScene("main_menu");
	}

	/// <summary>
	/// Raises the overlay's alpha in proportion to elapsed time: with length 2, alpha is 0.5 after
	/// one second, and Lerp clamps it at 1, ending the loop once length seconds pass.
	/// </summary>
	public System.Collections.IEnumerator FadeToBlack(float length)
	{
		Color initColor = new Color(0, 0, 0, 0);
		fadeToBlackImage.color = initColor;
		fadeToBlackImage.enabled = true;
		
		Debug.Log("Fading to Black");

		float timeSinceStarted = 0f;

		while (fadeToBlackImage.color.a < 1)
		{
			timeSinceStarted += Time.deltaTime;
			float perc = timeSinceStarted / length;

			float alpha = Mathf.Lerp(0,1,perc);

			Color color = new Color(0, 0, 0, alpha);
			fadeToBlackImage.color = color;

			yield return null;
		}
	}

	/// <summary>
	/// Lowers alpha by 0.01 per frame, so the fade takes about 100 frames, roughly 1.7 seconds at
	/// 60 fps, whatever the frame rate; the image is disabled at the end.
	/// </summary>
	public System.Collections.IEnumerator FadeFromBlack()
	{
		Color initColor = new Color(0, 0, 0, 1);
		fadeToBlackImage.color = initColor;
		fadeToBlackImage.enabled = true;
		
		Debug.Log("Fading from Black");

		while (fadeToBlackImage.color.a > 0)
		{
			Color color = new Color(0, 0, 0, fadeToBlackImage.color.a - 0.01f);
			fadeToBlackImage.color = color;
			yield return null;
		}

		fadeToBlackImage.enabled = false;
	}

	public void OnDisable()
	{
		SceneManager.sceneLoaded -= LoadMainMenu;
		SceneManager.sceneLoaded -= LoadCompoundNew;
		SceneManager.sceneLoaded -= LoadCompoundFromSave;
	}

	public bool isPaused()
	{
		return pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Paused;
	}

	public void InstantiateFadeIn(float holdLength, float fadeLength)
	{
		GameObject fadeIn = Instantiate(fadeInPrefab);
		UIFadeIn uiFadeIn = fadeIn.GetComponent<UIFadeIn>();
		uiFadeIn.holdLength = holdLength;
		uiFadeIn.fadeLength = fadeLength;
	}

	public void UnlockTapeAndCheckProgress()
	{
		// Thresholds are tested with equality, so each achievement fires only when the count steps
		// onto 4, 8 or 12; for example going from 7 to 8 unlocks the second.
		foundTapes++;		

		if(foundTapes == 4)
		{
			Debug.Log("Collected 4 Tapes!");
			gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_COLLECT_4_TAPES);
		}
		if(foundTapes == 8)
		{
			Debug.Log("Collected 8 Tapes!");
			gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_COLLECT_8_TAPES);
		}
		if(foundTapes == 12)
		{
			Debug.Log("Collected all 12 Tapes!");
			gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_COLLECT_ALL_TAPES);
		}
	}
}

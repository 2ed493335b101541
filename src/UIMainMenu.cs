/*
 * Runs the title menu. LoadMainMenu lays out the four buttons, fills their labels from the string
 * manager and starts the theme music. New Game and Continue each play a click, lock the menu's
 * canvas group and fade to black over four seconds before the GameController starts or loads a
 * game. Continue is greyed out and skipped in navigation when no save file exists. Options hides
 * the menu canvas and builds the options menu in its place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Rewired;

public class UIMainMenu : MonoBehaviour
{
    public Button newGame;
    public Button continueGame;
    public Button options;
    public Button quitGame;

    public string newGameID;
    public string continueGameID;
    public string optionsID;
    public string quitGameID;

    string newGameText;
    string continueGameText;
    string optionsText;
    string quitGameText;

    public StringManager stringManager;

    public Image fadeToBlackImage;

    public Image screenFlash;

    public Canvas menuCanvas;
    public Canvas overlayCanvas;
    public Canvas optionsCanvas;
    public CanvasGroup mainMenuGroup;

    public float buttonYOffset;
    public float initOptionPositionX;
    public float initOptionPositionY;

    public bool saveGameExists;

    public MusicController music;

    public UIOptionsMenu optionsMenu;

    public AudioSource audioSource;

    public AudioClip reClip;
    public AudioClip selectClip;

    Rewired.Controller cachedController;

    public void LoadMainMenu ()
	{
        LoadStrings();

        ArrangeMenuOptions();

        GameController.gc.music.StartMusic("theme");
	}
    void LateUpdate()
    {
        // A mouse click on empty space clears the selection; reselecting New Game keeps a focused
        // button for controller navigation.
        if (Input.GetMouseButtonUp(0) && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
        {
            newGame.Select();
        }
    }

    public void ArrangeMenuOptions()
    {
        //New game is in the same position regardless of whether or not a save exists
        RectTransform newGameRect = newGame.GetComponent<RectTransform>();

        newGameRect.anchoredPosition = new Vector2(initOptionPositionX, initOptionPositionY);

        // Each button sits one buttonYOffset further down the column: New Game at 0, Continue at
        // 1, Options at 2 and Quit at 3 offsets.
        int positionCounter = 1;
        //Continue Game 
        RectTransform continueGameRect = continueGame.GetComponent<RectTransform>();

        //If no save game exists, position this in 2nd spot, and make it uninteractable
        //Update navigation to be from newGame to options and from options to newGame
        continueGameRect.anchoredPosition = new Vector2(initOptionPositionX, initOptionPositionY+(buttonYOffset*positionCounter));

        // Continue keeps its slot but is made non-interactable. New Game and Options are pointed
        // at each other, so pressing down or up skips over it.
        if (ES2.Exists(GameController.gc.save.saveFileName) == false)
        {
            // Color takes components from 0 to 1, so the 0-255 values are divided by 255.
            continueGame.GetComponentInChildren<Text>().color = new Color(32 / 255f, 32 / 255f, 32 / 255f, 1f);//set text color to be outlined only, making button uninteractable
            continueGame.interactable = false;
            Navigation tempNav = newGame.navigation;
            tempNav.selectOnDown = options;
            newGame.navigation = tempNav;

            tempNav = options.navigation;
            tempNav.selectOnUp = newGame;
            options.navigation = tempNav;
        }

        positionCounter++;

        //Options
        RectTransform optionsRect = options.GetComponent<RectTransform>();

        optionsRect.anchoredPosition = new Vector2(initOptionPositionX, initOptionPositionY+(buttonYOffset*positionCounter));

        positionCounter++;

        RectTransform quitRect = quitGame.GetComponent<RectTransform>();

        quitRect.anchoredPosition = new Vector2(initOptionPositionX, initOptionPositionY+(buttonYOffset*positionCounter));

    }

    public void StartNewGameButton()
    {
        audioSource.PlayOneShot(selectClip);

        // The EasterEgg button is read at the moment of the click, so it has to be held while New
        // Game is pressed.
        bool easteregg = ReInput.players.GetPlayer(0).GetButton("EasterEgg");

        // Locking the canvas group first stops a second click from starting another fade and
        // another game start.
        BlockInput();

        StartCoroutine(StartNewGame(easteregg));
    }

    public IEnumerator StartNewGame(bool easteregg)
    {
        if (easteregg)
        {
            screenFlash.color = new Color(255, 255, 255, 255);
            yield return new WaitForSeconds(0.05f);
            screenFlash.color = new Color(255, 255, 255, 0);

            audioSource.PlayOneShot(reClip);

            GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_RESIDENT_EVIL_VO);
        }

        Debug.Log("Clicked new game button");

        // The fade runs as its own coroutine, and the 4-second wait matches its length, so the
        // game starts once the screen is black.
        StartCoroutine(FadeToBlack(4f));

        yield return new WaitForSeconds(4f);

        GameController.gc.NewGame();

        yield return null;

        Debug.Log("StartNewGame Coroutine ended");
    }

    public void ContinueGameButton()
    {
        audioSource.PlayOneShot(selectClip);

        BlockInput();

        StartCoroutine(ContinueGame());
    }

    public IEnumerator ContinueGame()
    {
        Debug.Log("Clicked continue button");

        StartCoroutine(FadeToBlack(4f));

        yield return new WaitForSeconds(4f);

        GameController.gc.LoadGame();

        yield return null;

        Debug.Log("ContinueGame coroutine ended");
    }

    public void ShowOptionsMenu()
    {
        audioSource.PlayOneShot(selectClip);

        menuCanvas.gameObject.SetActive (false);

        optionsMenu.gameObject.SetActive(true);

        optionsMenu.GenerateOptionsMenu();
    }

    public void QuitGame()
    {
        audioSource.PlayOneShot(selectClip);

        Application.Quit();
    }

    public IEnumerator FadeToBlack(float length)
    {
        Color initColor = new Color (0, 0, 0, 0);
        fadeToBlackImage.color = initColor;
        fadeToBlackImage.enabled = true;

        Debug.Log("Fading to Black");

        float timeSinceStarted = 0f;

        // Alpha is timeSinceStarted/length, clamped by Mathf.Lerp. With length 4 it is 0.5 after 2
        // seconds, and the loop ends once it reaches 1.
        while (fadeToBlackImage.color.a < 1)
        {
            timeSinceStarted += Time.deltaTime;
            float perc = timeSinceStarted/length;
            float alpha = Mathf.Lerp(0f, 1f, perc);
            Color color = new Color (0,0,0,alpha);

            fadeToBlackImage.color = color;

            yield return null;
        }

    }

    public IEnumerator FadeFromBlack()
    {
        Color initColor = new Color (0,0,0,1f);
        fadeToBlackImage.color = initColor;

        fadeToBlackImage.enabled = true;

        Debug.Log("Fading from Black");

        // Alpha drops by 0.01 each frame whatever the frame time, so the fade lasts about 100
        // frames before the image is disabled.
        while (fadeToBlackImage.color.a > 0) 
        {
            Color color = new Color (0,0,0, fadeToBlackImage.color.a - 0.01f);

            fadeToBlackImage.color = color;

            yield return null;
        }

        fadeToBlackImage.enabled = false;
    }

    public void LoadStrings()
    {
        newGame.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(newGameID);
        continueGame.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(continueGameID);
        options.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(optionsID);
        quitGame.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(quitGameID);
    }

    public void BlockInput()
    {
        // This only disables interaction on the menu's CanvasGroup; nothing here turns it back on.
        mainMenuGroup.interactable = false;
    }
}

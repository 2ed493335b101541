/*
 * Opens and closes the in-game pause menu. Update toggles it on the Pause action, only while the
 * player state is Normal or Paused. Showing the menu unlocks the cursor, enables the canvas and
 * switches Rewired from the "Default" map category to "UI"; closing it reverses each step. The
 * active flag records whether the menu is open, and the buttons call ResumeGame, ShowOptionsMenu
 * and QuitGame. Options are handed to UIOptionsMenu, which reactivates this canvas when it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Rewired;

public class UIPauseMenu : MonoBehaviour
{
    public bool active;
    public Button resumeGame;
    public Button options;
    public Button quitGame;

    public Text resumeGameLabel;
    public Text optionsLabel;
    public Text quitGameLabel;

    public string resumeGameLabelID;
    public string optionsLabelID;
    public string quitGameLabelID;
    
    public Image fadeToBlackImage;
    public Canvas menuCanvas;
    public Canvas optionsCanvas;
    public UIOptionsMenu optionsMenu;

    // Start is called before the first frame update
    void Start()
    {
        LoadStrings();
        // The menu starts hidden and unpaused.
        active = false;
        menuCanvas.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The Pause action is ignored in any other player state.
        if (GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal
                || GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Paused) {
            if (ReInput.players.GetPlayer(0).GetButtonDown("Pause")) {
                // Closing hides the menu before unpausing, and opening pauses before showing the
                // menu.
                if (active) {
                    active = false;
                    ClosePauseMenu();
                    GameController.gc.Unpause();
                } else {
                    active = true;
                    GameController.gc.Pause();
                    ShowPauseMenu();
                }
            } 
        }
    }

    public void LateUpdate () {
        // If a click clears the selection, Resume is refocused so gamepad navigation still works.
        if(menuCanvas.enabled && Input.GetMouseButtonUp(0) && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
        resumeGame.Select();
    }

    public void ShowPauseMenu()
    {
        GameController.gc.pc.fpcontroller.m_MouseLook.SetCursorLock(false);
        menuCanvas.enabled = true;
        Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
        // Swapping map categories makes player 0's input drive menu navigation instead of gameplay
        // while the menu is open.
        player.controllers.maps.SetMapsEnabled(false, "Default");
        player.controllers.maps.SetMapsEnabled(true, "UI");

        resumeGame.Select();
        // Calls the button's OnSelect handler directly, in addition to Select.
        resumeGame.OnSelect(null);
    }

    public void ClosePauseMenu()
    {
        GameController.gc.pc.fpcontroller.m_MouseLook.SetCursorLock(true);
        menuCanvas.enabled = false;
        Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
        player.controllers.maps.SetMapsEnabled(true, "Default");
        player.controllers.maps.SetMapsEnabled(false, "UI");
        
    }

    /// <summary>
    /// Same close path as pressing Pause again, for use by the Resume button.
    /// </summary>
    public void ResumeGame()
    {
        active = false;
        ClosePauseMenu();
        GameController.gc.Unpause();
    }

    /// <summary>
    /// Deactivates the pause canvas object as a whole, unlike ShowPauseMenu and ClosePauseMenu,
    /// which only toggle the canvas component. UIOptionsMenu.CloseOptionsMenu reactivates it.
    /// </summary>
    public void ShowOptionsMenu()
    {
        menuCanvas.gameObject.SetActive(false);
        optionsCanvas.gameObject.SetActive(true);
        optionsMenu.GenerateOptionsMenu();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    // uses coroutine
    public IEnumerator FadeToBlack(float length)
    {
            // Sets alpha to elapsed / length, clamped at 1 by Lerp. It uses scaled Time.deltaTime,
            // so it advances only while Time.timeScale is above zero.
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
            // Lowers alpha by 0.01 per frame, so the fade takes about 100 frames, then disables
            // the image.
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

    public void LoadStrings() {
        // GetComponentInChildren finds the label's own Text first, so each line sets that label's
        // text.
        resumeGameLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(resumeGameLabelID);
        optionsLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(optionsLabelID);                
        quitGameLabel.GetComponentInChildren<Text>().text = GameController.gc.strings.GetString(quitGameLabelID);  
    }

}

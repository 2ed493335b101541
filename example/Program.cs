/*
 * Drives the game headlessly from start to finish. It registers the scenes, starts in main_menu
 * and steps 1/60 s frames through Run. It then invokes New Game's click listeners and steps until
 * compound is the active scene, giving up after 10 s, then steps half a second more. It exits 0
 * only when the player is Normal and the Default map is enabled.
 */
using System;
using Rewired;
using UnityEngine;

/// <summary>
/// Does the engine's part and no more: registers the scenes, starts in the main menu, runs frames,
/// clicks New Game and runs frames until the compound is playing.
/// </summary>
public static class Program
{
    const float Frame = 1f / 60f;

    public static int Main()
    {
        Scenes.Register();
        Host.StartIn("main_menu");
        Run(1f);

        UIMainMenu menu = UnityEngine.Object.FindObjectOfType<UIMainMenu>();
        GameController gc = GameController.gc;
        Console.WriteLine("== main menu: " + menu.newGame.GetComponentInChildren<UnityEngine.UI.Text>().text
            + ", continue offered: " + menu.continueGame.interactable + ", music: " + gc.music.audioSource.clip.name);

        menu.newGame.onClick.Invoke();
        Console.WriteLine("== New Game clicked: fading to black");
        float waited = 0f;
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "compound" && waited < 10f)
            waited += Run(Frame);
        Run(0.5f);

        PlayerStateManager.PlayerState state = gc.pc.state.GetCurrentState();
        bool gameInput = InputHost.IsMapEnabled("Default");
        Console.WriteLine("== compound after " + waited.ToString("0.0") + " s of fade: player " + gc.pc.name
            + " in state " + state + ", gameplay input " + (gameInput ? "on" : "off") + ", cursor " + Cursor.lockState);
        return state == PlayerStateManager.PlayerState.Normal && gameInput ? 0 : 1;
    }

    /// <summary>
    /// Always steps at least one frame, even for zero seconds, and returns the time actually
    /// stepped as a whole number of frames, so Run(Frame) returns 1/60.
    /// </summary>
    static float Run(float seconds)
    {
        float t = 0f;
        do
        {
            Host.Frame(Frame);
            t += Frame;
        }
        while (t < seconds);
        return t;
    }
}

/*
 * Logs the Steam user's display name at start, and registers a handler for the Steam overlay
 * opening and closing. In the "compound" scene, opening the overlay pauses the game if the player
 * is in the Normal state, and closing it unpauses if the player is in the Paused state.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SteamScript : MonoBehaviour {
	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
	void Start () {
		if (SteamManager.Initialized) {
			string name = SteamFriends.GetPersonaName();
			Debug.Log(name);
		}
	}

    void OnEnable() {
		if (SteamManager.Initialized) {
			// The handler is registered only if Steam is already initialized when the component is
			// enabled; otherwise overlay events are not handled.
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		}
    }

    void OnGameOverlayActivated(GameOverlayActivated_t p_Callback) {
		// A nonzero m_bActive means the overlay opened; zero means it closed.
		if (p_Callback.m_bActive != 0) {
			Debug.Log("Overlay has been activated");
			if (SceneManager.GetActiveScene().name == "compound"
				&& GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal)
			{
                GameController.gc.Pause();
            }
		} else {
			Debug.Log("Overlay has been closed");
			if (SceneManager.GetActiveScene().name == "compound"
				&& GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Paused)
			{
                GameController.gc.Unpause();
			}
		}
    }
}

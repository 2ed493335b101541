/*
 * Holds demo menu references. QuitGame logs a message, then calls Application.Quit, which Unity
 * ignores inside the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDemoMenu : MonoBehaviour
{
	public Button quitGame;

	public Canvas menuCanvas;

	public Canvas overlayCanvas;

	public MusicController music;

	public void QuitGame()
	{
		Debug.Log("Quitting!");
		Application.Quit();
	}
}

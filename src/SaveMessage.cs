/*
 * Displays a save notice for length seconds, then hides it again. EnableSaveMessage shows the text
 * and starts the timer that Update advances, and DisableSaveMessage hides the text and zeroes that
 * timer. LoadStrings fills the text from savedTextID.
 */
using UnityEngine;
using UnityEngine.UI;


public class SaveMessage : MonoBehaviour, IManagedStrings {
	public string savedText;
	public string savedTextID;
	public Text savedTextUI;
	public float length;
	public float currentLength;
	public bool active;

	// Use this for initialization
	void Start () {
		GameController.gc.strings.RegisterManageStringObject (this);
	}

	void Update () {
		if (active){
			currentLength += Time.deltaTime;
			if (currentLength > length) {
				DisableSaveMessage ();
			}
		}
	}
	public void EnableSaveMessage () {
		savedTextUI.enabled = true;
		active = true;
	}

	public void DisableSaveMessage () {
		savedTextUI.enabled = false;
		active = false;
		// Zeroed so that the next showing lasts the full length.
		currentLength = 0f;
	}

	public void LoadStrings () {
		savedText = GameController.gc.strings.GetString (savedTextID);
		savedTextUI.text = savedText;
	}
}

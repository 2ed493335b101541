/*
 * On Start, unlocks the cursor and makes it visible if either had been changed.
 */
using UnityEngine;

public class ReactivateMouse : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Cursor.lockState != CursorLockMode.None) {
			Cursor.lockState = CursorLockMode.None;
		}		
		if (!Cursor.visible) {
			Cursor.visible = true;
		}
	}
}

using UnityEngine;

public class Screenshot : MonoBehaviour {

	private bool screenshotthisframe;
	
	// Use this for initialization
	void Start () {
		screenshotthisframe = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Screenshot")) {
			screenshotthisframe = true;
		}
		
	}
	
	
	/// <summary>
	/// Capture runs after every Update, once per button press.
	/// </summary>
	void LateUpdate() {
		if (screenshotthisframe) {
			screenshotthisframe = false;
			// Fixed file name, so each capture overwrites the last.
			ScreenCapture.CaptureScreenshot("PH.png");
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

public class UIVersionNumber : MonoBehaviour {

	public Text text;

	// Use this for initialization
	void Start () {
		// Application.version is the bundle version set in Player Settings.
		text.text = "Version " + Application.version;
	}
}

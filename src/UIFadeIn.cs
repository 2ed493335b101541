/*
 * Parents this overlay image to the main-menu or in-game canvas and holds it at startColor for
 * holdLength seconds. It then blends toward endColor over fadeLength seconds and destroys its own
 * GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIFadeIn : MonoBehaviour {

	public Image fadeImage;

	public Color startColor;
	public Color endColor;

	public float holdLength;
	public float fadeLength;

	public float timeStarted;
	public float currentTime;

	public Canvas canvas;

	// Use this for initialization
	void Start () {

		if (SceneManager.GetActiveScene().name == "main_menu") {
			canvas = GameObject.Find ("Color Overlay Canvas").GetComponent<Canvas> ();
		} else {
			canvas = GameObject.Find ("UI Canvas").GetComponent<Canvas> ();
		}
		transform.SetParent (canvas.transform, false);

		fadeImage = GetComponent<Image> ();

		fadeImage.color = startColor;

		timeStarted = Time.time;

	}
	
	// Update is called once per frame
	void Update () {
		currentTime = Time.time - timeStarted;

		if (currentTime > holdLength) {
			// Color.Lerp clamps the fraction to 0..1, so with hold 1 and fade 2 the colour is
			// halfway at 2 seconds elapsed and exactly endColor from 3 seconds on.
			float percent = (currentTime - holdLength) / (fadeLength);

			Color newColor = Color.Lerp (startColor, endColor, percent);

			fadeImage.color = newColor;
		}

		if (currentTime > holdLength + fadeLength) {
			Destroy (gameObject);
		}
	}
}

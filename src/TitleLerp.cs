/*
 * Bobs a UI image up and down around its starting anchored position. Start records that position,
 * and Update offsets y by amplitude times the sine of time since level load divided by periodY.
 */
using UnityEngine;
using UnityEngine.UI;


public class TitleLerp : MonoBehaviour {
	public Image image;
	RectTransform rect;
	public float amplitude;
	public float periodX;
	public float periodY;
	public float initX;
	public float initY;

	// Use this for initialization
	public void Start () {
		image = GetComponent <Image> ();
		rect = image.rectTransform;
		initX = rect.anchoredPosition.x;
		initY = rect.anchoredPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		float lerpY = Mathf.Sin (Time.timeSinceLevelLoad / periodY);
		rect.anchoredPosition = new Vector2 (initX, initY + (lerpY * amplitude));
	}
}

/*
 * Cycles an Image's color between two colors, using the sine of the time since level load divided
 * by period.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpColor : MonoBehaviour
{
    public Image overlay;
    public Color startColor;
    public Color endColor;
    public float amplitude;
    public float period;

    public void Start()
    {
        overlay = GetComponent<Image>();
    }

    private void Update()
    {
        // Color.Lerp clamps its factor, so during the negative half of each sine cycle the color
        // holds at startColor.
        float blend = Mathf.Sin(Time.timeSinceLevelLoad / period);
        Color newColor = Color.Lerp(startColor, endColor, blend);
        overlay.color = newColor;
    }
}

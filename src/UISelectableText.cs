using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Switches a Text between colors on pointer enter and exit.
/// </summary>
public class UISelectableText : MonoBehaviour
{
    public Color normalColor;
    public Color highlightedColor;
    public Color clickedColor;

    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        text.color = normalColor;
    }

    /// <summary>
    /// Unity only calls this if the handler interface is implemented, and this class doesn't
    /// declare IPointerEnterHandler.
    /// </summary>
    void OnPointerEnter(PointerEventData data) {
        Debug.Log("Mouse entered new game");
        text.color = highlightedColor;        
    }

    void OnPointerExit(PointerEventData data) {
        Debug.Log("Mouse exited new game");
        text.color = normalColor;
    }
}

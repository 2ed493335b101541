/*
 * Recolours its own Text when the pointer enters or leaves it, using colours set in the inspector.
 * Start applies the normal colour. Both pointer handlers log a message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISelectableText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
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

    public void OnPointerEnter(PointerEventData data) {
        Debug.Log("Mouse entered new game");
        text.color = highlightedColor;        
    }

    public void OnPointerExit(PointerEventData data) {
        Debug.Log("Mouse exited new game");
        text.color = normalColor;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class UIInteract : MonoBehaviour {

    private PlayerInteract pi;

    public Text interactText;

	// Use this for initialization
	void Awake () {
	    // Requires an object tagged "Player" with a PlayerInteract at Awake, otherwise pi stays
	    // null and OnGUI throws.
	    pi = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInteract>();
	}

    void OnGUI()
    {
        if (pi.currentHighlightedObject != null)
        {
            interactText.text = pi.currentObjectName;
        }
        else
        {
            interactText.text = string.Empty;
        }
    }
}

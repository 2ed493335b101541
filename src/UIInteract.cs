using UnityEngine;
using UnityEngine.UI;

public class UIInteract : MonoBehaviour {

    private PlayerInteract playerInteract;

    public Text interactText;

	// Use this for initialization
	void Awake () {
	    // Requires an object tagged "Player" with a PlayerInteract at Awake, otherwise
	    // playerInteract stays null and OnGUI throws.
	    playerInteract = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInteract>();
	}

    void OnGUI()
    {
        if (playerInteract.currentHighlightedObject != null)
        {
            interactText.text = playerInteract.currentObjectName;
        }
        else
        {
            interactText.text = string.Empty;
        }
    }
}

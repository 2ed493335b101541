/*
 * Each frame in the Normal state, casts a ray from the screen centre out to pc.interactRange. If
 * the hit object has an IInteractable, it is highlighted by adding an ObjectHighlight that uses
 * unlitMat, and the highlight is removed from the object looked at before. Pressing Interact sends
 * OnInteract to the highlighted object. In any other state the current highlight is cleared.
 */
using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    public PlayerController pc;

    public Transform currentHighlightedObject;
    public Transform prevObject;
    public Material unlitMat;
    public Material prevObjectMat;
    public string currentObjectName;

    // Start is called before the first frame update
    void Start()
    {
        pc = GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal) {
            // prevObject keeps last frame's target, so a highlight is added only when the target
            // changes rather than every frame.
            prevObject = currentHighlightedObject;
            currentHighlightedObject = null;

            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, pc.interactRange)) {
                if (hit.transform.GetComponent<IInteractable>() != null) {
                    currentHighlightedObject = hit.transform;
                    if (currentHighlightedObject != prevObject) {
                        if (prevObject != null) {
                            prevObject.GetComponent<ObjectHighlight>().UnhighlightObject();
                        }

                        IInteractable c = currentHighlightedObject.GetComponent<IInteractable>();
                        currentObjectName = c.GetDisplayName();
                        ObjectHighlight oh = currentHighlightedObject.gameObject.AddComponent<ObjectHighlight>();
                        oh.highlightMat = unlitMat;
                    }
                }
            }

            // Looking at nothing interactable removes the last highlight.
            if (currentHighlightedObject == null && prevObject != null) {
                prevObject.GetComponent<ObjectHighlight>().UnhighlightObject();
            }

            if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Interact") && currentHighlightedObject != null 
                && pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal) {
                ObjectHighlight oh = currentHighlightedObject.GetComponent<ObjectHighlight>();
                if (oh != null) {
                    oh.UnhighlightObject();
                }
                currentHighlightedObject.gameObject.SendMessage("OnInteract");
                // Clearing the target means that, if the player is back in Normal and still
                // looking at it next frame, it differs from prevObject and gets a fresh highlight.
                currentHighlightedObject = null;
                currentObjectName = string.Empty;
            }
        } else {
            //turn off highlight
            if (currentHighlightedObject != null) {
                currentHighlightedObject.GetComponent<ObjectHighlight>().UnhighlightObject();
                currentHighlightedObject = null;
                currentObjectName = string.Empty;
            }
        }

    }
}

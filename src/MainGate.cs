using UnityEngine;

/// <summary>
/// Gate that describes itself and adds a hint until the fence is cut.
/// </summary>
public class MainGate : MonoBehaviour, IInteractable, IManagedStrings
{
    public Toast toast;                                 // Class that controls what the interactable says when interacted with
    [SerializeField] private string displayName;
    [SerializeField] public string mainDescriptionText;    // Text that the gate always says when interacted with
    public string needWayInText;                  // Text added while the fence has not been cut.
    public string displayNameID, mainDescriptionTextID, needWayInTextID;
    /// <summary>
    /// Must reference the fence in the scene; the hint depends on its hasBeenCut.
    /// </summary>
    public DamagedFence fence;

    // Start is called before the first frame update
    void Start() {
        GameController.gc.strings.RegisterManageStringObject(this);

        toast = GetComponent<Toast>();
    }

    // Method for getting the displayed name of the interactable (accessed in CheckInteractions())
    public string GetDisplayName() {
        return displayName;
    }

    // Behaviour on the interactable that occurs when interacted with by the player (accessed in CheckInteractions()
    public void OnInteract() {
        // An uncut fence appends the need-way-in text after a space.
        if (!fence.hasBeenCut) {
            toast.SetText(mainDescriptionText + " " + needWayInText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        } else {
            toast.SetText(mainDescriptionText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        mainDescriptionText = GameController.gc.strings.GetString(mainDescriptionTextID);
        needWayInText = GameController.gc.strings.GetString(needWayInTextID);
    }
}

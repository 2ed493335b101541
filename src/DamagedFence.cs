using UnityEngine;

/// <summary>
/// Interactable fence that the wire cutters open once, consuming the cutters, disabling its
/// collider and persisting the cut state.
/// </summary>
public class DamagedFence : MonoBehaviour, IInteractable, IReceiveInventoryItem, IManagedStrings, ISaveLoad
{
    public Toast toast;                                 // Class that controls what the interactable says when interacted with
    public Transform cutPrefab;
    [SerializeField] private string displayName;        // Name that it displays when looked at
    [SerializeField] public bool hasBeenCut;    // Has the player cut this fence

    public Material unCutMat, cutMat;                  // Materials on the mesh.
    public string unCutText, usingWireCuttersText, cutText;                  // Text that the fence says when interacted with by the player.
    public string displayNameID, unCutTextID, usingWireCuttersTextID, cutTextID;
    public string wrongItemText, wrongItemTextID;
    public AudioSource audioSource;

    // Start is called before the first frame update
    void Start() {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
        audioSource = GetComponent<AudioSource>();
        // Always starts uncut; a saved cut state is applied afterwards by OnLoad.
        hasBeenCut = false;

        toast = GetComponent<Toast>();
    }

    // Update is called once per frame
    void Update() {

    }

    // Method for getting the displayed name of the interactable (accessed in CheckInteractions())
    public string GetDisplayName() {
        return displayName;
    }

    // Behaviour on the interactable that occurs when interacted with by the player (accessed in CheckInteractions()
    public void OnInteract() {
        // While uncut, interacting opens the inventory for item selection, answered through
        // ReceiveInventoryItem.
        if (!hasBeenCut) {
            toast.SetText(unCutText);
            toast.CreateToastUI(UIToast.ToastPosition.Inventory);

            GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);
        } else {
            toast.SetText(cutText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }

    public void ReceiveInventoryItem(InventoryItem item) {
        switch (item.name) {
            case "wirecutters":
                toast.SetText(usingWireCuttersText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);

                MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
                // The materials array is copied out, edited and reassigned, because changing an
                // element of the returned array does not update the renderer.
                Material[] mats = meshRenderer.materials;
                mats[0] = cutMat;
                meshRenderer.materials = mats;

                BoxCollider boxCollider = GetComponent<BoxCollider>();
                // Disabling the collider is what lets the player pass through the cut fence.
                boxCollider.enabled = false;
                hasBeenCut = true;

                // The cutters are consumed; only the exact item name "wirecutters" triggers this
                // branch.
                GameController.gc.pc.inventory.RemoveFromInventory(item);

                audioSource.Play();
                break;
            default:
                toast.SetText(wrongItemText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);
                break;
        }
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        unCutText = GameController.gc.strings.GetString(unCutTextID);
        usingWireCuttersText = GameController.gc.strings.GetString(usingWireCuttersTextID);
        cutText = GameController.gc.strings.GetString(cutTextID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }

    public void OnSave(string file) {
        // Fixed tag per class: only one DamagedFence per save file keeps a distinct value.
        ES2.Save(hasBeenCut, file + "?tag=DamagedFence");
        Debug.Log("Saved: DamagedFence: " + hasBeenCut);
    }

    public void OnLoad(string file) {
        hasBeenCut = ES2.Load<bool>(file + "?tag=DamagedFence");
        Debug.Log("Loaded: DamagedFence: " + hasBeenCut);

        // Repeats the material swap and collider disable from cutting, but no sound or toast, so a
        // loaded game restores the state silently.
        if (hasBeenCut) {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Material[] mats = meshRenderer.materials;
            mats[0] = cutMat;
            meshRenderer.materials = mats;

            BoxCollider boxCollider = GetComponent<BoxCollider>();
            boxCollider.enabled = false;
        }

    }
}

using UnityEngine;

/// <summary>
/// Interactable dirt patch that can be dug once with the shovel, giving the player a new inventory
/// item and persisting the dug state.
/// </summary>
public class CornfieldDirtPatch : MonoBehaviour, IInteractable, IReceiveInventoryItem, IManagedStrings, ISaveLoad
{
    public Toast toast;                                 // Class that controls what the interactable says when interacted with
    [SerializeField] private string displayName;        // Name that it displays when looked at
    [SerializeField] public bool hasBeenDug;    // Has the player dug this patch

    public Material unDugMat, dugMat;
    public Transform dugMesh;                          // Child holding the dug mesh.
    public string unDugText, usingShovelText, dugText, itemName, item_description;                  // Text that the patch says when interacted with by the player.
    public string displayNameID, unDugTextID, usingShovelTextID, dugTextID, item_descriptionID;
    public string wrongItemText, wrongItemTextID;

    public Sprite sprite;

    // Start is called before the first frame update
    void Start() {
        // Registration happens in Start, so the save and string managers only see this patch once
        // it has started.
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
        // Assumes the dug mesh is the first child; reordering children in the prefab would hide or
        // show the wrong object.
        dugMesh = transform.GetChild(0);
        // The dug mesh starts hidden and is only revealed by digging or by loading a dug state.
        dugMesh.GetComponent<MeshRenderer>().enabled = false;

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
        // While undug, interacting opens the inventory so the player can pick an item, which comes
        // back through ReceiveInventoryItem.
        if (!hasBeenDug) {

            toast.SetText(unDugText);
            toast.CreateToastUI(UIToast.ToastPosition.Inventory);

            GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);
        } else {
            toast.SetText(dugText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }

    public void ReceiveInventoryItem(InventoryItem item) {
        // Matching is on the item's name string, so an item renamed from "shovel" falls through to
        // the wrong-item text.
        switch (item.name) {
            case "shovel":
                toast.SetText(usingShovelText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);

                // Swaps visuals by toggling renderers on this object and the child, not by
                // changing materials.
                GetComponent<MeshRenderer>().enabled = false;
                dugMesh.GetComponent<MeshRenderer>().enabled = true;
                hasBeenDug = true;

                // The reward is built from the localized description, so LoadStrings must have run
                // before digging for the text to be translated.
                InventoryItem cornLeaf = new InventoryItem(itemName, item_description, true, false, sprite);
                GameController.gc.pc.inventory.AddToInventory(cornLeaf);

                break;
            default:
                toast.SetText(wrongItemText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);
                break;
        }
    }

    /// <summary>
    /// itemName is not localized here and keeps its serialized value.
    /// </summary>
    public void LoadStrings() {
        displayName = GameController.gc.strings.GetString(displayNameID);
        unDugText = GameController.gc.strings.GetString(unDugTextID);
        usingShovelText = GameController.gc.strings.GetString(usingShovelTextID);
        dugText = GameController.gc.strings.GetString(dugTextID);
        item_description = GameController.gc.strings.GetString(item_descriptionID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }

    public void OnSave(string file) {
        // The tag is fixed per class, so two patches of this type in one save file would share and
        // overwrite one value.
        ES2.Save(hasBeenDug, file + "?tag=CornfieldDirtPatch");
        Debug.Log("Saved: CornfieldDirtPatch hasBeenDug: " + hasBeenDug);
    }
    public void OnLoad(string file) {
        hasBeenDug = ES2.Load<bool>(file + "?tag=CornfieldDirtPatch");
        Debug.Log("Loaded: CornfieldDirtPatch hasBeenDug: " + hasBeenDug);

        // Only the dug state is applied on load; an undug result leaves the visuals as Start set
        // them.
        if (hasBeenDug) {
            GetComponent<MeshRenderer>().enabled = false;
            dugMesh.GetComponent<MeshRenderer>().enabled = true;
        }

    }
}

using UnityEngine;

/// <summary>
/// Dirt patch near the devil tree; same dig-once flow as the cornfield patch with its own save tag.
/// </summary>
public class DevilTreeDirtPatch : MonoBehaviour, IInteractable, IReceiveInventoryItem, IManagedStrings, ISaveLoad
{
    public Toast toast;                                 // Class that controls what the interactable says when interacted with
    [SerializeField] private string displayName;        // Name that it displays when looked at
    [SerializeField] public bool hasBeenDug;    // Has the player dug this patch

    public Transform dugMesh;                          // Child holding the dug mesh.
    public string unDugText, usingShovelText, dugText, itemName, item_description;                  // Text that the patch says when interacted with by the player.
    public string displayNameID, unDugTextID, usingShovelTextID, dugTextID, item_descriptionID;
    public string wrongItemText, wrongItemTextID;

    public Sprite sprite;

    // Start is called before the first frame update
    void Start() {
        // Registers strings before saves, the reverse of the cornfield patch; both happen in
        // Start.
        GameController.gc.strings.RegisterManageStringObject(this);
        GameController.gc.save.RegisterSaveObject(this);
        // The first child must be the dug mesh; it is hidden until dug or loaded as dug.
        dugMesh = transform.GetChild(0);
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
        // Undug patches open the inventory so the chosen item is passed to ReceiveInventoryItem.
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
        // Only an item named exactly "shovel" digs; every other item shows the wrong-item text.
        switch (item.name) {
            case "shovel":
                toast.SetText(usingShovelText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);

                GetComponent<MeshRenderer>().enabled = false;
                dugMesh.GetComponent<MeshRenderer>().enabled = true;
                hasBeenDug = true;

                // The granted item uses the localized description and serialized itemName and
                // sprite.
                InventoryItem devilLeaf = new InventoryItem(itemName, item_description, true, false, sprite);
                GameController.gc.pc.inventory.AddToInventory(devilLeaf);

                break;
            default:
                toast.SetText(wrongItemText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);
                break;
        }
    }

    public void LoadStrings() {
        displayName = GameController.gc.strings.GetString(displayNameID);
        unDugText = GameController.gc.strings.GetString(unDugTextID);
        usingShovelText = GameController.gc.strings.GetString(usingShovelTextID);
        dugText = GameController.gc.strings.GetString(dugTextID);
        item_description = GameController.gc.strings.GetString(item_descriptionID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }

    public void OnSave(string file) {
        // One fixed tag for this class, so only one instance per save file is stored separately.
        ES2.Save(hasBeenDug, file + "?tag=DevilTreeDirtPatch");
        Debug.Log("Saved: DevilTreeDirtPatch hasBeenDug: " + hasBeenDug);
    }
    public void OnLoad(string file) {
        hasBeenDug = ES2.Load<bool>(file + "?tag=DevilTreeDirtPatch");
        Debug.Log("Loaded: DevilTreeDirtPatch hasBeenDug: " + hasBeenDug);

        // An undug result on load changes nothing visually.
        if (hasBeenDug) {
            GetComponent<MeshRenderer>().enabled = false;
            dugMesh.GetComponent<MeshRenderer>().enabled = true;
        }

    }
}

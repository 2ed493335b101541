/*
 * A lock on a Door that takes a seal item. Interacting before placement opens the inventory so an
 * item can be handed back to ReceiveInventoryItem. The seal unlocks the Door, shows the seal mesh,
 * turns off the ghost light and is removed from the inventory. Any other item only gets a message.
 * After placement, interacting shows the placed text. The placed flag is saved and loaded under
 * its own tag.
 */
using UnityEngine;

public class ChapelDoorLock : MonoBehaviour, IInteractable, IReceiveInventoryItem, IManagedStrings, ISaveLoad
{
    public Toast toast;
    public Door door;
    [SerializeField]
    string displayName;
    [SerializeField]
    public bool hasBeenPlaced;
    public string unPlacedText;
    public string usingSealText;
    public string placedText;
    public string displayNameID;
    public string unPlacedTextID;
    public string usingSealTextID;
    public string placedTextID;
    public string wrongItemText;
    public string wrongItemTextID;

    public Transform sealTransform;
    public Light ghostLight;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
        // Start clears the flag, so a saved placement holds only if OnLoad runs after Start.
        hasBeenPlaced = false;
        toast = GetComponent<Toast>();
        // The Door is searched on the parent object and all of its children, so it can sit beside
        // this lock under the same parent.
        door = transform.parent.GetComponentInChildren<Door>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        if (!hasBeenPlaced)
        {
            toast.SetText(unPlacedText);
            toast.CreateToastUI(UIToast.ToastPosition.Inventory);
            // Passes itself as the receiver so the selected item comes back to
            // ReceiveInventoryItem.
            GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);

        }
        else
        {
            toast.SetText(placedText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }

    }

    public void ReceiveInventoryItem(InventoryItem item)
    {
        switch (item.name)
        {
            // The case-sensitive string switch accepts only an item named exactly "seal".
            case "seal":
                toast.SetText(usingSealText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);
                door.UnlockDoor();
                hasBeenPlaced = true;
                //change the seal's mesh renderer from false to true
                sealTransform.GetComponent<MeshRenderer>().enabled = true;
                //turn off ghosts' light
                ghostLight.enabled = false;
                //remove the seal from the inventory
                GameController.gc.pc.inventory.RemoveFromInventory(item);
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
        unPlacedText = GameController.gc.strings.GetString(unPlacedTextID);
        usingSealText = GameController.gc.strings.GetString(usingSealTextID);
        placedText = GameController.gc.strings.GetString(placedTextID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }

    public void OnSave(string file)
    {
        ES2.Save<bool>(hasBeenPlaced, file + "?tag=ChapelDoorLock");
        Debug.Log("Saved: ChapelDoorLock hasBeenPlaced: " + hasBeenPlaced);
    }

    public void OnLoad(string file)
    {
        hasBeenPlaced = ES2.Load<bool>(file + "?tag=ChapelDoorLock");
        Debug.Log("Loaded: ChapelDoorLock hasBeenPlaced: " + hasBeenPlaced);

        // Restores the visible seal and the dark ghost light for a game saved after placement.
        if(hasBeenPlaced)
        {
            sealTransform.GetComponent<MeshRenderer>().enabled = true;
            ghostLight.enabled = false;
        }
    }
}

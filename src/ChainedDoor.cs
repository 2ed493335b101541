/*
 * A chained lock on a Door that the player must cut. Interacting while uncut shows a prompt and
 * opens the inventory in a mode that hands the chosen item back through ReceiveInventoryItem. Bolt
 * cutters unlock the door, swap the chain's first material to the cut one, disable its box
 * collider, use up the item and play a sound. Any other item only gets a message. The cut flag is
 * saved, and OnLoad repeats the unlock, material and collider steps without the message, sound or
 * inventory change.
 */
using UnityEngine;

public class ChainedDoor : MonoBehaviour, IInteractable, IReceiveInventoryItem, IManagedStrings, ISaveLoad
{
    public Toast toast;
    public Door door;
    public Transform cutChainsPrefab;
    public AudioSource audioSource;
    [SerializeField]
    string displayName;
    [SerializeField]
    public bool hasBeenCut;
    public Material unCutMat;
    public Material cutMat;
    public string unCutText;
    public string usingboltCuttersText;
    public string cutText;
    public string displayNameID;
    public string unCutTextID;
    public string usingboltCuttersTextID;
    public string cutTextID;
    public string wrongItemText;
    public string wrongItemTextID;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
        // Start clears the flag, so a loaded cut state holds only if OnLoad runs after Start.
        hasBeenCut = false;
        toast = GetComponent<Toast>();
        audioSource = GetComponent<AudioSource>();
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

        if (!hasBeenCut)
        {
            toast.SetText(unCutText);
            toast.CreateToastUI(UIToast.ToastPosition.Inventory);
            // Passes itself as the receiver so the selected item comes back to
            // ReceiveInventoryItem.
            GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);

        }
        else
        {
            toast.SetText(cutText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }

    }

    public void ReceiveInventoryItem(InventoryItem item)
    {
        // Items are matched by name with a case-sensitive string switch, so only an item named
        // exactly "boltcutters" cuts the chains.
        switch (item.name)
        {
            case "boltcutters":

                toast.SetText(usingboltCuttersText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);

                door.UnlockDoor();

                //change material
                MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
                // Renderer.materials returns a copy of the array, so the edited array must be
                // assigned back for the change to show.
                Material[] materials = meshRenderer.materials;
                materials[0] = cutMat;
                meshRenderer.materials = materials;

                //disable collider
                BoxCollider boxCollider = GetComponent<BoxCollider>();
                // With the collider off, the chains stop colliding.
                boxCollider.enabled = false;

                hasBeenCut = true;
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
        usingboltCuttersText = GameController.gc.strings.GetString(usingboltCuttersTextID);
        cutText = GameController.gc.strings.GetString(cutTextID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }


    public void OnSave(string file)
    {
        ES2.Save<bool>(hasBeenCut, file + "?tag=ChainedDoor");
        Debug.Log("Saved: ChainedDoor " + hasBeenCut);
    }

    public void OnLoad(string file)
    {
        hasBeenCut = ES2.Load<bool>(file + "?tag=ChainedDoor");
        Debug.Log("Loaded: ChainedDoor " + hasBeenCut);
        if (hasBeenCut)
        {
            door.UnlockDoor();

            //change material
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Material[] materials = meshRenderer.materials;
            materials[0] = cutMat;
            meshRenderer.materials = materials;

            //disable collider
            BoxCollider boxCollider = GetComponent<BoxCollider>();
            boxCollider.enabled = false;
        }
    }
}

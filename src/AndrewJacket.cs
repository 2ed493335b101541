/*
 * An interactable that, on first use, shows one message and adds an inventory item built from its
 * item fields and sprite. It also marks the linked BirdParticleTrigger so that trigger's bird
 * effect can fire. Later uses show a second message. Its texts come from the string manager
 * through LoadStrings, and the checked flag is stored and restored through the save system under
 * its own tag.
 */
using UnityEngine;

public class AndrewJacket : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public Toast toast;
    [SerializeField]
    string displayName;
    [SerializeField]
    bool hasBeenChecked;
    public string unCheckedText;
    public string checkedText;
    public string itemName;
    public string itemDescription;
    public string displayNameID;
    public string unCheckedTextID;
    public string checkedTextID;
    public string itemDescriptionID;
    public Sprite sprite;

    public BirdParticleTrigger birdParticleTrigger;
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
        GameController.gc.save.RegisterSaveObject(this);
        // Start clears the flag, so a saved value survives only if OnLoad runs after Start.
        hasBeenChecked = false;
        toast = GetComponent<Toast>();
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
        if (!hasBeenChecked)
        {
            toast.SetText(unCheckedText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
            //create the item
            InventoryItem item = new InventoryItem(itemName, itemDescription, true, false, sprite);
            GameController.gc.pc.inventory.AddToInventory(item);
            hasBeenChecked = true;

            // BirdParticleTrigger ignores the player until this flag is set.
            birdParticleTrigger.farmShedVisited = true;
        }
        else
        {
            toast.SetText(checkedText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }

    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        unCheckedText = GameController.gc.strings.GetString(unCheckedTextID);
        checkedText = GameController.gc.strings.GetString(checkedTextID);
        // itemName is not looked up here, so the item keeps the name set on the component.
        itemDescription = GameController.gc.strings.GetString(itemDescriptionID);
    }

    public void OnSave(string file)
    {
        ES2.Save<bool>(hasBeenChecked, file + "?tag=AndrewJacket");
        Debug.Log("Saved: Andrew's Jacket " + hasBeenChecked);
    }


    public void OnLoad(string file)
    {
        hasBeenChecked = ES2.Load<bool>(file + "?tag=AndrewJacket");
        Debug.Log("Loaded: Andrew's Jacket " + hasBeenChecked);
    }
}

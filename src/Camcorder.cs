/*
 * An interactable camcorder that, on first use, shows a message and adds a "vhs_tape" inventory
 * item with the loaded tape description and sprite. After that it only shows its description.
 * gotTape is saved and loaded under its own tag. Start does not reset it, so a loaded value is
 * kept whatever the call order.
 */
using UnityEngine;

public class Camcorder : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public string displayName;
    public string displayNameID;
    public string description;
    public string descriptionID;
    public string getTapeText;
    public string getTapeTextID;
    public string tapeDescription;
    public string tapeDescriptionID;

    public bool gotTape;

    public Toast toast;
    public Sprite tapeSprite;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
        toast = GetComponent<Toast>();
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        if (!gotTape)
        {
            toast.SetText(getTapeText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
            // The item name is a fixed string, not one of the loaded strings, so it stays the same
            // whatever strings are loaded.
            InventoryItem vhsTape = new InventoryItem("vhs_tape", tapeDescription, true, true, tapeSprite);
            GameController.gc.pc.inventory.AddToInventory(vhsTape);
            gotTape = true;
        }
        else
        {
            toast.SetText(description);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }

    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        description = GameController.gc.strings.GetString(descriptionID);
        getTapeText = GameController.gc.strings.GetString(getTapeTextID);
        tapeDescription = GameController.gc.strings.GetString(tapeDescriptionID);
    }

    public void OnSave(string file)
    {
        ES2.Save<bool>(gotTape, file + "?tag=camcorderGotTape");
        Debug.Log("Saved: camcorderGotTape: " + gotTape);
    }

    public void OnLoad(string file)
    {
        gotTape = ES2.Load<bool>(file + "?tag=camcorderGotTape");
        Debug.Log("Load: camcorderGotTape: " + gotTape);
    }
}

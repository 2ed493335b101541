using UnityEngine;
using DG.Tweening;

/// <summary>
/// Map pickup that flags the scene's UIMap as obtained, tweens itself to the player and persists
/// its picked-up state under a tag built from itemName.
/// </summary>
public class MapPickup : MonoBehaviour, IManagedStrings, ISaveLoad
{
    UIMap map;																//Object containing the map the player will acquire.

    public string itemName;                                                 //Name of the key item for saving/loading purposes.
    public string description;												//Item description to be displayed on discovery.
    public string descriptionID;											//ID of the item's description to be fetched.
    public Sprite sprite;													//The item's sprite.

    public Door communityHallGate;                                          //Reference to the Community Hall door.

    public bool pickedUp;                                                   //Has the item been picked up?

    public TutorialPromptMap tutorialPrompt;                                //The prompt to inform the player they've found the map.

    private void Start()
    {
        //Register with the save and string objects.
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        //cache references
        map = FindObjectOfType<UIMap>();
    }

    /// <summary>
    /// Sets pickedUp before the tween, so a save taken during the 0.3 second flight already records
    /// the map as taken.
    /// </summary>
    public void ObtainMap()
    {
        //Mark the map as obtained.
        map.obtained = true;

        //We've been picked up!
        pickedUp = true;

        //Disable the collider so it can't be picked up again.
        GetComponent<Collider>().enabled = false;

        //Move to the player and turn off rendering.
        transform.DOMove(GameController.gc.pc.transform.position, 0.3f).SetEase(Ease.InCubic).OnComplete(TurnOffRenderer);
    }

    //Turns off renderer for pickuups
    public void TurnOffRenderer()
    {
        // Runs only from the tween's OnComplete, so the mesh stays visible while it flies toward
        // the player.
        GetComponent<MeshRenderer>().enabled = false;
    }

    //Load-in the needed translation.
    public void LoadStrings()
    {
        description = GameController.gc.strings.GetString(descriptionID);
    }


    public void OnSave(string file)
    {
        // The save tag is itemName plus "_pickedUp", e.g. "Map" becomes "Map_pickedUp"; two
        // pickups sharing an itemName would overwrite each other's flag.
        ES2.Save(pickedUp, file + "?tag=" + itemName + "_pickedUp");
        Debug.Log("Saving: " + itemName + "_pickedUp" + pickedUp);
    }

    public void OnLoad(string file)
    {
        // Reads the same tag OnSave writes; renaming itemName after saves exist breaks loading of
        // older files.
        pickedUp = ES2.Load<bool>(file + "?tag=" + itemName + "_pickedUp");
        Debug.Log("Loading: " + itemName + "_pickedUp" + pickedUp);
        // Both branches set the renderer and collider, so loading an earlier save can restore a
        // pickup that was taken after that save.
        if (pickedUp == true)
        {
            GetComponent<MeshRenderer>().enabled = false;
            GetComponent<Collider>().enabled = false;
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = true;
            GetComponent<Collider>().enabled = true;
        }
    }
}

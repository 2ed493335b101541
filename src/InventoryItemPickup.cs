/*
 * Makes a scene object a one-time inventory pickup. Interacting adds a new InventoryItem to the
 * player's inventory and disables the collider. It then tweens the object to the player's position
 * and hides the mesh when the tween ends. Start registers the object with the game controller's
 * save and string managers. After that, LoadStrings fills the localized name and description, and
 * OnSave/OnLoad store the picked-up flag.
 */
using UnityEngine;
using DG.Tweening;

public class InventoryItemPickup : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad {
  public string displayName;
  public string itemName;
  public string description;
  public string displayNameID;
  public string descriptionID;
  public Sprite sprite;
  public bool pickedUp = false;

  void Start() {
    GameController.gc.save.RegisterSaveObject(this);
    GameController.gc.strings.RegisterManageStringObject(this);
  }

  // Update is called once per frame
  void Update() {}

  public string GetDisplayName() {
    return displayName;
  }

  public void OnInteract() {
    InventoryItem newItem = new InventoryItem(
        itemName,
        description,
        true,
        false,
        sprite
    );
    GameController.gc.pc.inventory.AddToInventory(newItem);
    pickedUp = true;
    // The collider goes off at once, but the mesh stays visible until the 0.3 s InCubic move
    // completes.
    GetComponent<Collider>().enabled = false;
    transform
        .DOMove(GameController.gc.pc.transform.position, 0.3f)
        .SetEase(Ease.InCubic)
        .OnComplete(TurnOffRenderer);
  }

  public void TurnOffRenderer() {
    GetComponent<MeshRenderer>().enabled = false;
  }

  public void LoadStrings() {
    displayName = GameController.gc.strings.GetString(displayNameID);
    description = GameController.gc.strings.GetString(descriptionID);
  }

  public void OnSave(string file) {
    // The tag is built from itemName, so itemName "key" gives file + "?tag=key_pickedUp". Pickups
    // that share an itemName share one saved flag.
    ES2.Save(pickedUp, file + "?tag=" + itemName + "_pickedUp");
    Debug.Log("Saving: " + itemName + "_pickedUp" + pickedUp);
  }

  public void OnLoad(string file) {
    pickedUp = ES2.Load<bool>(file + "?tag=" + itemName + "_pickedUp");
    Debug.Log("Loading: " + itemName + "_pickedUp" + pickedUp);

    // A true flag only hides the mesh and collider and does not add the item again. A false flag
    // changes nothing.
    if (pickedUp) {
      GetComponent<MeshRenderer>().enabled = false;
      GetComponent<Collider>().enabled = false;
    }
  }
}

/*
 * Holds the player's InventoryItem list and handles player 0's inventory input while the state is
 * Normal or NoInput. That input covers opening (from Normal only), closing, cycling the
 * UIInventory selection and handing the selected item to a receiver. The opened and closed
 * this-frame flags are set by OpenInventory and CloseInventory and reset in LateUpdate, so one
 * button press can't both open and close the inventory within a frame. The whole list is saved and
 * loaded under an inventory tag.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class PlayerInventory : MonoBehaviour, ISaveLoad
{
    public List<InventoryItem> inventory;
    public UIInventory ui;
    /// <summary>
    /// These are true only from an open or close until the LateUpdate of the same frame.
    /// </summary>
    private bool inventoryOpenedThisFrame;
    private bool inventoryClosedThisFrame;
    /// <summary>
    /// Set only by OpenInventoryWithReceivingItem and cleared on every close; Interact uses an item
    /// only while this is non-null.
    /// </summary>
    private IReceiveInventoryItem currentReceiver;

    //items
    public Sprite matchSprite;
    public bool hasObtainedMap;

    //sounds
    public AudioSource audioSource;
    public AudioClip pickupSFX;

    //ui
    public UIMap map;

    private void Awake() {
        inventory = new List<InventoryItem>();
        ui = FindObjectOfType<UIInventory>();
        map = FindObjectOfType<UIMap>();
        inventoryOpenedThisFrame = false;
        currentReceiver = null;
        audioSource = GetComponent<AudioSource>();
    }
    private void Start() {
        GameController.gc.save.RegisterSaveObject(this);
    }
    // Update is called once per frame
    void Update()
    {
        // NoInput is accepted here so the Inventory button can still close the inventory; opening
        // also requires Normal.
        if (
            GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal ||
            GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.NoInput
           ) {
            if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Inventory")) {
                if (ui.active) {
                    if (!inventoryOpenedThisFrame) {
                        CloseInventory(true);
                    }
                } else {
                    if (!inventoryClosedThisFrame && GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal) {
                        OpenInventory();
                    }
                }
            }

            // Scrolling up selects the next item and scrolling down the previous one; both are
            // ignored while the UI is closed.
            if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Next Inventory Item") || (Rewired.ReInput.players.GetPlayer(0).GetAxis("Mouse ScrollWheel") > 0)) {
                if (ui.active) {
                    ui.SelectNextInventoryItem();
                }
            }

            if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Previous Inventory Item") || (Rewired.ReInput.players.GetPlayer(0).GetAxis("Mouse ScrollWheel") < 0)) {
                if (ui.active) {
                    ui.SelectPreviousInventoryItem();
                }
            }

            if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Interact")) {
                // An item is used only when a receiver was set. With no obtained item, Interact
                // closes it instead.
                if (ui.active && !inventoryOpenedThisFrame && inventory.Exists(i => i.obtained) && currentReceiver != null) {
                    UseCurrentItem();
                } else if (ui.active && !inventoryOpenedThisFrame && !inventory.Exists(i => i.obtained)) { 
                    //if the player presses space without an item to use it closes
                    CloseInventory(true);
                }
            }
        }


    }

    private void LateUpdate() {
        if (inventoryOpenedThisFrame) {
            inventoryOpenedThisFrame = false;
        }

        if (inventoryClosedThisFrame) {
            inventoryClosedThisFrame = false;
        }
    }

    public void EquipItem(GameObject item) {

    }

    public void UnequipItem() {

    }

    public void AddToInventory(InventoryItem item) {
        // An item already in the list is not added again, and the pickup sound plays only for a
        // new item.
        if (!inventory.Contains(item)) {
            inventory.Add(item);
            PlayPickupSound();
        }
    }

    public void RemoveFromInventory(InventoryItem item) {
        inventory.Remove(item);
    }

    public void RemoveFromInventory(string itemName) {
        for (int i = 0; i < inventory.Count; i++) {
            if (inventory[i].name == itemName) {
                inventory.Remove(inventory[i]);
            }
        }
    }

    public void PrintInventory() {
        string s = "Inventory:";
        foreach(InventoryItem x in inventory) {
            s += "\n" + x.name + ": " + x.obtained;
        }
        Debug.Log(s);
    }

    /// <summary>
    /// True if any entry has that name, whether or not it has been obtained.
    /// </summary>
    public bool CheckInventory(string name) {
        foreach(InventoryItem x in inventory) {
            if (x.name == name) {
                return true;
            }
        }
        return false;
    }

    public void OpenInventory() {
        ui.DisplayInventory();
        inventoryOpenedThisFrame = true;
    }

    public void OpenInventoryWithReceivingItem(IReceiveInventoryItem obj) {
        currentReceiver = obj;
        OpenInventory();
    }

    /// <summary>
    /// returnControl is passed on to UIInventory.CloseInventory, and the receiver is always
    /// forgotten.
    /// </summary>
    public void CloseInventory(bool returnControl) {
        currentReceiver = null;
        ui.CloseInventory(returnControl);
        inventoryClosedThisFrame = true;
    }

    /// <summary>
    /// Update calls this only when a receiver is set. For example, with obtained items at list
    /// positions 0, 2 and 5 and slot 1 selected, the item at position 2 is used.
    /// </summary>
    public void UseCurrentItem() {
        // The UI's selected slot indexes the obtained items, the only ones given slots.
        InventoryItem item = inventory.FindAll(i => i.obtained)[ui.currentlySelectedSlot];

        //send to the game object to check if its valid
        currentReceiver.ReceiveInventoryItem(item);
        // Closing after the handover also clears the receiver.
        CloseInventory(true);
    }

    public void PlayPickupSound() {
        audioSource.PlayOneShot(pickupSFX, 0.4f);
    }

    public void OnSave(string file) {
        // Entries that are not yet obtained are saved too, since the list is written whole.
        ES2.Save<InventoryItem>(inventory, file + "?tag=inventory");
        Debug.Log("Saved: " + inventory + " with count: " + inventory.Count);
    }

    public void OnLoad(string file) {
        // Loading replaces the list object rather than merging into it.
        inventory = ES2.LoadList<InventoryItem>(file + "?tag=inventory");
        Debug.Log("Loaded: " + inventory + " with count: " + inventory.Count);
    }
}

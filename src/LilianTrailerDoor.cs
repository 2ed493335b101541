/*
 * A door that treats one extra item, the trailer master key, with its own message.
 */
using UnityEngine;

public class LilianTrailerDoor : Door
{
    public string masterKeyText, masterKeyTextID;

    public override void ReceiveInventoryItem(InventoryItem item) {
        // The door's own key is checked first, so if keyName were "trailer_master_key" it would
        // unlock instead.
        if (item.name == this.keyName) {
            toast.SetText(unlockingText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);

            this.UnlockDoor();

            if (keepKeyAfterUnlocking == false) {
                // The key is removed from the inventory unless keepKeyAfterUnlocking is set.
                GameController.gc.pc.inventory.RemoveFromInventory(item);
            }

        } else if (item.name == "trailer_master_key") {
            // The master key only gets a toast: the door stays locked and the key stays in the
            // inventory.
            toast.SetText(masterKeyText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        } else {
            toast.SetText(wrongItemText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }

    /// <summary>
    /// Loads the door's own strings and the master-key text.
    /// </summary>
    public override void LoadStrings() {
        displayName = GameController.gc.strings.GetString(displayNameID);

        lockedText = GameController.gc.strings.GetString(lockedTextID);
        unlockingText = GameController.gc.strings.GetString(unlockingTextID);
        masterKeyText = GameController.gc.strings.GetString(masterKeyTextID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }
}

/// <summary>
/// An object that opens the inventory with PlayerInventory.OpenInventoryWithReceivingItem and is
/// handed the item the player chooses.
/// </summary>
public interface IReceiveInventoryItem
{
    void ReceiveInventoryItem(InventoryItem item);
}

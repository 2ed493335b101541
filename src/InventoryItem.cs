using UnityEngine;

/// <summary>
/// One entry of the player's inventory. A plain class with public fields and a parameterless
/// constructor so the save system can write and read lists of it.
/// </summary>
[System.Serializable]
public class InventoryItem
{
    /// <summary>
    /// Identifies the item; receivers compare against it, e.g. "shovel" or "vhs_tape".
    /// </summary>
    public string name;
    public string description;
    /// <summary>
    /// Only obtained items get a slot in the inventory UI.
    /// </summary>
    public bool obtained;
    /// <summary>
    /// Marks an item handed over by the story rather than picked up in the world (the camcorder's
    /// tape).
    /// </summary>
    public bool isKeyItem;
    public Sprite sprite;

    public InventoryItem() {
    }

    public InventoryItem(string name, string description, bool obtained, bool isKeyItem, Sprite sprite) {
        this.name = name;
        this.description = description;
        this.obtained = obtained;
        this.isKeyItem = isKeyItem;
        this.sprite = sprite;
    }
}

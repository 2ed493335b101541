/// <summary>
/// Something the player can look at and use. PlayerInteract shows GetDisplayName while the object
/// is under the crosshair and sends OnInteract when Interact is pressed.
/// </summary>
public interface IInteractable
{
    string GetDisplayName();

    void OnInteract();
}

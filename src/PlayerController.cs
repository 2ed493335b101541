using UnityEngine;

/// <summary>
/// Sits on the object tagged Player and gathers the player's parts so other scripts reach them
/// through GameController.gc.pc. Parts left unassigned in the scene are looked up on waking.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public PlayerStateManager state;
    public PlayerInventory inventory;
    public PlayerInteract interact;
    public Flashlight flashlight;
    public FirstPersonController fpcontroller;
    public FlyCam flycam;
    public Camera playerCamera;

    /// <summary>
    /// How far away, in world units, an object can be highlighted and used.
    /// </summary>
    public float interactRange = 2.5f;

    private void Awake() {
        if (state == null) {
            state = GetComponentInChildren<PlayerStateManager>();
        }
        if (inventory == null) {
            inventory = GetComponentInChildren<PlayerInventory>();
        }
        if (interact == null) {
            interact = GetComponentInChildren<PlayerInteract>();
        }
        if (flashlight == null) {
            flashlight = GetComponentInChildren<Flashlight>();
        }
        if (fpcontroller == null) {
            fpcontroller = GetComponentInChildren<FirstPersonController>();
        }
        if (flycam == null) {
            flycam = GetComponentInChildren<FlyCam>();
        }
        if (playerCamera == null) {
            playerCamera = GetComponentInChildren<Camera>();
        }
    }
}

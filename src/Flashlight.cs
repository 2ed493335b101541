using UnityEngine;
using Rewired;

/// <summary>
/// The player's flashlight. The Flashlight button toggles the light once batteries have been
/// found, unless it has been disabled in the bunker or the player state holds input.
/// </summary>
public class Flashlight : MonoBehaviour
{
    public Light flashLight;
    public bool hasBatteries;
    /// <summary>
    /// Set by DisableFlashlightTrigger; the button no longer works once it is set.
    /// </summary>
    public bool disabledInBunker;

    private PlayerStateManager state;

    /// <summary>
    /// Whether the light is on. Read from the light itself, so flickering it directly (as the
    /// bunker trigger does) is reflected here.
    /// </summary>
    public bool active {
        get {
            return flashLight != null && flashLight.enabled;
        }
        set {
            if (value) {
                TurnOnFlashLight();
            } else {
                TurnOffFlashlight();
            }
        }
    }

    private void Awake() {
        if (flashLight == null) {
            flashLight = GetComponentInChildren<Light>();
        }
        state = GetComponentInParent<PlayerStateManager>();

        // Without batteries there is nothing to power the light.
        if (!hasBatteries && flashLight != null) {
            flashLight.enabled = false;
        }
    }

    void Update() {
        if (ReInput.players.GetPlayer(0).GetButtonDown("Flashlight") && CanToggle()) {
            if (active) {
                TurnOffFlashlight();
            } else {
                TurnOnFlashLight();
            }
        }
    }

    public void TurnOnFlashLight() {
        if (flashLight != null) {
            flashLight.enabled = true;
        }
    }

    public void TurnOffFlashlight() {
        if (flashLight != null) {
            flashLight.enabled = false;
        }
    }

    /// <summary>
    /// The button works in Normal and NoInteract (walking while a tape plays); menus, notes and
    /// toasts hold input with NoInput or Paused, and NoMovement is used for scripted moments.
    /// </summary>
    private bool CanToggle() {
        if (!hasBatteries || disabledInBunker) {
            return false;
        }

        PlayerStateManager s = state;
        if (s == null && GameController.gc != null && GameController.gc.pc != null) {
            s = GameController.gc.pc.state;
        }
        if (s == null) {
            return true;
        }

        PlayerStateManager.PlayerState current = s.GetCurrentState();
        return current == PlayerStateManager.PlayerState.Normal || current == PlayerStateManager.PlayerState.NoInteract;
    }
}

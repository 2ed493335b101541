/*
 * Stores the player's one current PlayerState. Other components read it with GetCurrentState and
 * set it with ChangePlayerState, which ignores a change to the same state without logging it.
 */
using UnityEngine;

public class PlayerStateManager : MonoBehaviour
{
    public enum PlayerState { NoInput, NoMovement, NoInteract, Normal, Paused};

    [SerializeField]
    private PlayerState currentState;

    public void ChangePlayerState(PlayerState newState) {
        if (newState == currentState) return;

        currentState = newState;
        Debug.Log("State changed to " + currentState);
    }

    public PlayerState GetCurrentState() {
        return currentState;
    }
}

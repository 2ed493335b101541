using UnityEngine;

/// <summary>
/// Returns the player to normal control when this object starts.
/// </summary>
public class IntroReturnControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
    }
}

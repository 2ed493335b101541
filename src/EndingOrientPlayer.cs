using DG.Tweening;
using UnityEngine;

/// <summary>
/// Freezes movement and turns the player toward lookTransform over 2 seconds.
/// </summary>
public class EndingOrientPlayer : MonoBehaviour
{
    public Transform lookTransform;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoMovement);
        GameController.gc.pc.transform.DOLookAt(lookTransform.position, 2);
    }
}

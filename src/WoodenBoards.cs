using UnityEngine;

/// <summary>
/// Boards across a mine passage. While the cart rests against them they are blocked and their
/// colliders bar the way; once the cart has moved off they are freed and the passage opens.
/// </summary>
public class WoodenBoards : MonoBehaviour
{
    public bool isBlocked = true;

    private Collider[] colliders;

    void Awake() {
        colliders = GetComponentsInChildren<Collider>();
    }

    void Update() {
        // Follows isBlocked every frame, so MineCart only has to set the flag.
        foreach (Collider c in colliders) {
            if (c != null && c.enabled != isBlocked) {
                c.enabled = isBlocked;
            }
        }
    }
}

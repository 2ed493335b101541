/*
 * Toggles a terrain and its collider when the player leaves this trigger. It decides by which side
 * of the trigger the player is on along one chosen axis. OnTriggerEnter only arms a flag for the
 * player, and OnTriggerExit uses IsPlayerExiting to switch the terrain off or back on. Start must
 * run first, because it fetches the player transform that IsPlayerExiting reads.
 */
using UnityEngine;

public class DisableTerrainTrigger : MonoBehaviour
{
    public Terrain terrain;
    public TerrainCollider col;
    /// <summary>
    /// Set when the player enters and cleared only when an exit actually toggles the terrain. An
    /// exit without a prior entry does nothing.
    /// </summary>
    public bool playerHasEntered;

    public Transform playerTransform;
    public TriggerAxis thisTriggerAxis;

    public enum TriggerAxis
    {
        X,
        Y,
        Z
    }

    public bool flipAxis;

    void Start()
    {
        playerTransform = GameController.gc.pc.transform;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerHasEntered = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (playerHasEntered)
        {
            if (other.CompareTag("Player"))
            {
                // The two checks cannot both fire in one call. The first needs IsPlayerExiting
                // true and the second needs it false, even though the first may change
                // terrain.enabled before the second reads it.
                if (terrain.enabled && IsPlayerExiting())
                {
                    playerHasEntered = false;
                    Debug.Log("Entering terrain trigger, disabling terrain.");
                    terrain.enabled = false;
                    col.enabled = false;
                }

                if (!terrain.enabled && !IsPlayerExiting())
                {
                    playerHasEntered = false;
                    Debug.Log("Exiting terrain trigger, enabling terrain.");
                    terrain.enabled = true;
                    col.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the player is on the positive side of the chosen axis. For example, with
    /// X, the trigger at x=10 and the player leaving at x=12, it returns true, or false when
    /// flipAxis is set.
    /// </summary>
    public bool IsPlayerExiting()
    {

        bool exiting = false;

        switch(thisTriggerAxis)
        {
            case TriggerAxis.X:
                Debug.Log(playerTransform.position.x + " " + transform.position.x);
                if (playerTransform.position.x > transform.position.x)
                {
                    exiting = true;
                }
                else
                {
                    exiting = false;
                }
                break;

            case TriggerAxis.Y:
                Debug.Log(playerTransform.position.y + " " + transform.position.x);
                if (playerTransform.position.y > transform.position.y)
                {
                    exiting = true;
                }
                else
                {
                    exiting = false;
                }
                break;

            case TriggerAxis.Z:
                Debug.Log(playerTransform.position.z + " " + transform.position.x);
                if (playerTransform.position.z > transform.position.z)
                {
                    exiting = true;
                }
                else
                {
                    exiting = false;
                }
                break;

            // Only reached for a value outside the three axes, and it returns false without
            // applying flipAxis.
            default:
                return exiting;
        }

        if(flipAxis)
        {
            return !exiting;
        }

        return exiting;
    }
}

/*
 * A trigger volume that switches the ambient controller between the exterior sound and this zone's
 * interior sound. Entering only arms it. On leaving the trigger, the side the player ends up on,
 * measured along one chosen axis from the zone's centre, decides whether the zone is deactivated
 * or activated. Activation makes this zone the controller's currentAudioZone and sets its interior
 * loop clip, which the controller then plays and fades.
 */
using UnityEngine;

public class AudioZone : MonoBehaviour
{
    public enum TriggerAxis
    {
        X,
        Y,
        Z
    }
    public AmbientAudioController ambientAudio;
    public string zoneID;
    public AudioClip ambientLoop;
    public AudioClip[] randomClips;
    public bool active;
    public bool playerHasEntered;
    public Transform playerTransform;
    public TriggerAxis thisTriggerAxis;
    public bool flipAxis;

    private void Start()
    {
        playerTransform = GameController.gc.pc.transform;
        ambientAudio = GameController.gc.ambientAudio;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerHasEntered = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // An exit without a prior enter does nothing.
        if (playerHasEntered && other.CompareTag("Player"))
        {
            if (active && IsPlayerExiting())
            {
                playerHasEntered = false;
                ambientAudio.currentAudioZone = null;
                active = false;

            }
            // If the first branch has just run, IsPlayerExiting is still true here, so the zone is
            // not reactivated in the same call.
            if (!active && !IsPlayerExiting())
            {
                playerHasEntered = false;
                ActivateAudioZone();
            }
        }
    }

    public void ActivateAudioZone()
    {
        ambientAudio.currentAudioZone = this;
        ambientAudio.interiorLoop.clip = ambientLoop;
        active = true;
    }

    /// <summary>
    /// Compares the player's and the zone's positions on the chosen axis. A greater player value
    /// means exiting, unless flipAxis inverts the result. Example: on axis X with the zone at x 10
    /// and the player at x 12, this returns true, or false with flipAxis set.
    /// </summary>
    public bool IsPlayerExiting()
    {
        bool exiting = false;
        switch (thisTriggerAxis)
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
            default:
                return exiting;
        }

        if (flipAxis)
        {
            return !exiting;
        }

        return exiting;
    }
}

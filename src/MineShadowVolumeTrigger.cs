/*
 * Turns a shadow volume object on or off when the player touches this trigger. The direction is
 * decided by which side of the trigger's position the player stands on along one chosen axis.
 * OnTriggerEnter asks IsPlayerEntering, which compares the player's coordinate with this
 * transform's on that axis and can invert the answer. It then activates or deactivates the volume.
 */
using UnityEngine;

public class MineShadowVolumeTrigger : MonoBehaviour
{
    public enum TriggerAxis
    {
        X,
        Y,
        Z
    };

    public GameObject mineShadowVolume;
    public Transform playerTransform;
    public TriggerAxis thisTriggerAxis;
    /// <summary>
    /// Inverts the result so that the side with the greater coordinate counts as the entering side.
    /// </summary>
    public bool flipAxis;


    // Start is called before the first frame update
    void Start()
    {
        playerTransform = GameController.gc.pc.transform;
    }

    public void OnTriggerEnter(Collider other)
    {
        //check if player
        if (other.CompareTag("Player"))
        {
            //check if player is leaving or entering zone
            if (IsPlayerEntering() == true)
            {
                Debug.Log("Activating mine shadow volume");
                mineShadowVolume.SetActive(true);
            }
            // This calls IsPlayerEntering again with the same positions in the same frame, so
            // exactly one of the two branches runs.
            if (IsPlayerEntering() == false)
            {
                Debug.Log("Deactivating mine shadow volume");
                mineShadowVolume.SetActive(false);
            }
        }
    }

    public bool IsPlayerEntering()
    {
        bool isBelow = false;
        switch (thisTriggerAxis)
        {
            case TriggerAxis.X:
            Debug.Log(playerTransform.position.x + " " + transform);
            // A player exactly level with the trigger counts as not below. For example, player x 5
            // against trigger x 5 gives false, and with flipAxis true that becomes entering.
            if(playerTransform.position.x < transform.position.x)
            {
                isBelow = true;
            }
            else
            {
                isBelow = false;
            }
            break;

            case TriggerAxis.Y:
            Debug.Log(playerTransform.position.y + " " + transform);
            if(playerTransform.position.y < transform.position.y)
            {
                isBelow = true;
            }
            else
            {
                isBelow = false;
            }
            break;

            case TriggerAxis.Z:
            Debug.Log(playerTransform.position.z + " " + transform);
            if(playerTransform.position.z < transform.position.z)
            {
                isBelow = true;
            }
            else
            {
                isBelow = false;
            }
            break;

            default:
            return isBelow;
        }
        if (flipAxis == true)
        {
            return !(isBelow);
        }
        else
        {
            return isBelow;
        }

    }


}

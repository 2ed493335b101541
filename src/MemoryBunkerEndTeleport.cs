/*
 * When the player enters this trigger, it hides the open bunker wall and spawns a closed wall in
 * its place, swaps the chapel for its burned version, unlocks the bunker door, and moves the
 * player to the end point.
 */
using UnityEngine;
using DG.Tweening;

public class MemoryBunkerEndTeleport : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public Transform bunkerWallOpen;
    public Transform bunkerWallClosed;
    public Transform origChapel;
    public Transform burnedChapel;
    public Door bunkerDoor;
    private void OnTriggerEnter(Collider collider)
    {
        //Check if the player entered
        if (collider.CompareTag("Player"))
        {
            // replace original bunker building with burned one
            Transform b_Parent = bunkerWallOpen.parent;
            Debug.Log("bunkerParent = " + b_Parent);
            Vector3 b_Pos = bunkerWallOpen.position;
            bunkerWallOpen.gameObject.SetActive(false);
            // The closed wall takes the open wall's position and parent, but uses identity
            // rotation instead of the open wall's rotation.
            Instantiate(bunkerWallClosed, b_Pos, Quaternion.identity, b_Parent);
            
            origChapel.gameObject.SetActive(false);
            burnedChapel.gameObject.SetActive(true);

            // unlock starting bunker door
            bunkerDoor.UnlockDoor();

            // The player keeps their offset from the start point. For example, a player 2 units
            // right of startPoint lands 2 units right of endPoint.
            Vector3 pos = collider.transform.position - startPoint.position;
            collider.transform.position = endPoint.position + pos; 
        }
    }
}

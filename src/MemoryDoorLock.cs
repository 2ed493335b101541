using UnityEngine;

/// <summary>
/// One-shot trigger that locks a door the first time the player enters.
/// </summary>
public class MemoryDoorLock : MonoBehaviour
{
    public Door door;
    public bool triggered;
    private void OnTriggerEnter(Collider collider)
    {
        //Check if we've been triggered or played doesn't collide with
        if (triggered == false)
        {
            //Check if the player triggered the pickup.
            if (collider.CompareTag("Player"))
            {
                // lock the door and operate it
                door.LockDoor();
                // Runs after LockDoor, so the door is operated while already locked.
                door.OpenDoor();
                // Set only for the player, so other colliders never use up the trigger.
                triggered = true;
            }
        }
    }
}

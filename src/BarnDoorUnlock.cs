/*
 * Each frame, if any door in barnDoors reports unlocked, unlocks every door in the set, so
 * unlocking one unlocks them all.
 */
using UnityEngine;

public class BarnDoorUnlock : MonoBehaviour
{

    public Door[] barnDoors;
    bool isAnyDoorUnlocked;
    // Update is called once per frame
    void Update()
    {
        isAnyDoorUnlocked = false;
        for (int i = 0; i < barnDoors.Length; i++)
        {
            if (!barnDoors[i].IsLocked())
            {
                isAnyDoorUnlocked = true;
            }
        }
        if (isAnyDoorUnlocked)
        {
            for (int i = 0; i < barnDoors.Length; i++)
            {
                barnDoors[i].UnlockDoor();
            }
        }
    }
}

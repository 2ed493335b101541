using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-shot memory scene using a lamp light; the sequence runs the same way as the first memory
/// trigger.
/// </summary>
public class MemoryTrigger2 : MonoBehaviour
{
    public Light lampLight;
    public Light doorLight1;
    public Light doorLight2;
    public AudioSource audioSource;
    public Door aheadDoor;
    public Door behindDoor;
    public bool triggered;
    public TextAsset subtitles;

    private void OnTriggerEnter(Collider collider)
    {
        //Check if we've been triggered or played doesn't collide with
        if (triggered == false)
        {
            //Check if the player triggered the pickup.
            if (collider.CompareTag("Player"))
            {
                //Set up the sequence
                triggered = true;
                // Flag set before starting, so overlapping trigger entries run only one sequence.
                StartCoroutine(PlayMemorySequence());
            }
        }
    }

    public IEnumerator PlayMemorySequence()
    {
        //Locks and closes doors, turns on lamplight and plays VO
        behindDoor.LockDoor();
        aheadDoor.LockDoor();
        doorLight1.enabled = false;
        doorLight2.enabled = false;
        lampLight.enabled = true;
        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_memory2_subtitles);
        // The doors stay locked for exactly the voice clip's length in scaled time.
        yield return new WaitForSeconds(audioSource.clip.length);
        //Done with VO and unlocks the door
        lampLight.enabled = false;
        doorLight1.enabled = true;
        doorLight2.enabled = true;
        // behindDoor is never unlocked here, so the player cannot go back after this memory.
        aheadDoor.UnlockDoor();
    }
}

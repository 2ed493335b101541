using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-shot memory scene with two lamp lights, otherwise the same lock, voice-over and unlock
/// order.
/// </summary>
public class MemoryTrigger3 : MonoBehaviour
{
    public Light lampLight1;
    public Light lampLight2;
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
                // triggered is set first so re-entering while the voice-over plays does nothing.
                StartCoroutine(PlayMemorySequence());
            }
        }
    }

    public IEnumerator PlayMemorySequence()
    {
        //Locks and closes doors, turns on lamplights and plays VO
        behindDoor.LockDoor();
        aheadDoor.LockDoor();
        doorLight1.enabled = false;
        doorLight2.enabled = false;
        lampLight1.enabled = true;
        lampLight2.enabled = true;
        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_memory3_subtitles);
        // The wait follows the assigned clip's length, so swapping the clip changes how long the
        // doors stay locked.
        yield return new WaitForSeconds(audioSource.clip.length);
        //Done with VO and unlocks the door
        lampLight1.enabled = false;
        lampLight2.enabled = false;
        doorLight1.enabled = true;
        doorLight2.enabled = true;
        // Only the door ahead opens up again; the one behind stays locked.
        aheadDoor.UnlockDoor();
    }
}

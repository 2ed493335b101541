using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-shot memory scene with three lamp lights; the lights on and off must match, or a lamp stays
/// lit after the scene.
/// </summary>
public class MemoryTrigger4 : MonoBehaviour
{
    public Light lampLight1;
    public Light lampLight2;
    public Light lampLight3;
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
                // The flag is set before the coroutine, so the sequence cannot start twice.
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
        lampLight3.enabled = true;
        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_memory4_subtitles);
        // Doors and lights stay in memory mode for the full clip length in scaled time.
        yield return new WaitForSeconds(audioSource.clip.length);
        //Done with VO and unlocks the door
        lampLight1.enabled = false;
        lampLight2.enabled = false;
        lampLight3.enabled = false;
        doorLight1.enabled = true;
        doorLight2.enabled = true;
        // Only aheadDoor unlocks, which keeps the route forward one-way.
        aheadDoor.UnlockDoor();
    }
}

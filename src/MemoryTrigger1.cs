using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-shot memory scene that shuts the player in, plays voice-over with subtitles and then opens
/// the way ahead.
/// </summary>
public class MemoryTrigger1 : MonoBehaviour
{
    public Light spotLight;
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
                // triggered is set before the coroutine starts, so re-entering during the
                // voice-over cannot start a second sequence.
                StartCoroutine(PlayMemorySequence());
            }
        }
    }

    public IEnumerator PlayMemorySequence()
    {
        //Locks and closes doors, turns on Spotlight and plays VO
        behindDoor.LockDoor();
        aheadDoor.LockDoor();
        doorLight1.enabled = false;
        doorLight2.enabled = false;
        spotLight.enabled = true;
        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_memory1_subtitles);
        // The wait lasts the clip's length in scaled time, so changing timeScale stretches or
        // shortens the lock.
        yield return new WaitForSeconds(audioSource.clip.length);
        //Done with VO and unlocks the door
        spotLight.enabled = false;
        doorLight1.enabled = true;
        doorLight2.enabled = true;
        // Only the door ahead is unlocked; behindDoor stays locked after the scene.
        aheadDoor.UnlockDoor();
    }
}

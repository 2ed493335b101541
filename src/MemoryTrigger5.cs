/*
 * Runs a one-time memory scene when the player first enters this trigger. Both doors lock and the
 * lights switch to an evening set while the audio clip and its subtitles play. When the clip ends,
 * the day lights return, only the ahead door unlocks and the lighting manager is set to morning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MemoryTrigger5 : MonoBehaviour
{
  public Light headLight1;
  public Light headLight2;

  public Light tailLight1;
  public Light tailLight2;
  public Light doorLight1;
  public Light doorLight2;
  public Light moonLight;

  public AudioSource audioSource;
  public Door aheadDoor;
  public Door behindDoor;

  /// <summary>
  /// Set on the first player entry so the scene runs once; MemoryTrigger6 reads this flag and does
  /// nothing until it is true.
  /// </summary>
  public bool triggered;
  public TextAsset subtitles;

  public LightingManager lighting;

  void OnTriggerEnter(Collider collider)
  {
    if(triggered == false && collider.CompareTag("Player"))
    {
      triggered = true;
      StartCoroutine(PlayMemorySequence());
    }
  }

  public IEnumerator PlayMemorySequence()
  {
    //lock doors
    behindDoor.LockDoor();
    aheadDoor.LockDoor();

    //set lighting to evening
    doorLight1.enabled = false;
    doorLight2.enabled = false;
    headLight1.enabled = true;
    headLight2.enabled = true;
    tailLight1.enabled = true;
    tailLight2.enabled = true;
    moonLight.enabled = true;
    //play audio
    audioSource.Play();

    //play subtitles
    GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_memory5_subtitles);
    // Waits exactly the clip's length so the evening lighting lasts as long as the audio;
    // audioSource.clip must be assigned for this to work.
    yield return new WaitForSeconds(audioSource.clip.length);

    //set lighting back to day
    headLight1.enabled = false;
    headLight2.enabled = false;
    tailLight1.enabled = false;
    tailLight2.enabled = false;
    doorLight1.enabled = true;
    doorLight2.enabled = true;
    moonLight.enabled = false;

    //unlock one door
    aheadDoor.UnlockDoor();
    //reset sky to day

    lighting.SetLightingToMorning();
  }

}

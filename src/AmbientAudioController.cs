/*
 * Mixes two ambient layers every frame. While an AudioZone is set as currentAudioZone, the
 * interior loop plays and the player's distance from that zone splits volume between the exterior
 * and interior loops. With no zone set, only the exterior loop plays, at full volume. On a
 * randomized timer, a one-shot from the zone's clips or from the exterior clip set plays on the
 * matching random source, at its loop's current volume. AudioZone objects set and clear
 * currentAudioZone and the interior clip, and this controller reacts to that each frame.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AmbientAudioController : MonoBehaviour
{
    public AudioZone currentAudioZone;
    public AudioSource exteriorLoop;
    public AudioSource interiorLoop;
    public AudioSource exteriorRandom;
    public AudioSource interiorRandom;
    public AudioClip[] randomExteriorClips;
    public float maxVolume;
    public float randomSoundInterval;
    /// <summary>
    /// Seconds since the last one-shot. It is compared with randomSoundInterval each frame and
    /// reset to zero when a one-shot plays.
    /// </summary>
    public float timeSinceLastRandomSound;
    public float maxRandomSoundInterval;

    // Start is called before the first frame update
    void Start()
    {
        // The first one-shot waits 0 to 10 seconds. Later waits are drawn from 0 to
        // maxRandomSoundInterval.
        randomSoundInterval = Random.Range(0f, 10f);
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceLastRandomSound += Time.deltaTime;
        bool canPlayRandomSound = timeSinceLastRandomSound >= randomSoundInterval;

        if (currentAudioZone != null)
        {
            if (!interiorLoop.isPlaying)
            {
                interiorLoop.Play();
            }
            float distanceToZone = Vector3.Distance(GameController.gc.pc.transform.position, currentAudioZone.transform.position);
            // Example: maxVolume 1 at distance 2 gives fade 0.6, so exterior 0.4 and interior 0.6.
            // From about 3.33 units away the exterior is 0 and the interior is capped at
            // maxVolume.
            float fade = distanceToZone * 0.3f;
            exteriorLoop.volume = Mathf.Clamp(maxVolume - fade, 0, maxVolume);
            interiorLoop.volume = Mathf.Clamp(fade, 0, maxVolume);
            /*if it's time to play a random sound, if there are any clips, pick one, play it at the current volume of the loop sound*/
            if (canPlayRandomSound && currentAudioZone.randomClips.Length > 0)
            {
                AudioClip randomClip = currentAudioZone.randomClips[Random.Range(0, currentAudioZone.randomClips.Length)];
                interiorRandom.PlayOneShot(randomClip, interiorLoop.volume);
                timeSinceLastRandomSound = 0;
                randomSoundInterval = Random.Range(0, maxRandomSoundInterval);
            }
        }
        else
        {
            if (interiorLoop.isPlaying)
            {
                interiorLoop.Stop();
            }
            exteriorLoop.volume = maxVolume;
            interiorLoop.volume = 0;
            if (canPlayRandomSound)
            {
                AudioClip randomClip = randomExteriorClips[Random.Range(0, randomExteriorClips.Length)];
                exteriorRandom.PlayOneShot(randomClip, exteriorLoop.volume);
                timeSinceLastRandomSound = 0;
                // Adding the clip's length makes the wait count from the end of this clip rather
                // than its start.
                randomSoundInterval = Random.Range(0, maxRandomSoundInterval) + randomClip.length;
            }
        }

    }

    public void StopAllAmbientAudio()
    {
        exteriorLoop.Stop();
        interiorLoop.Stop();
        exteriorRandom.Stop();
        interiorRandom.Stop();
    }

    public void StartAmbientAudio()
    {
        exteriorLoop.Play();
        interiorLoop.Play();
        exteriorRandom.Play();
        interiorRandom.Play();
    }
}

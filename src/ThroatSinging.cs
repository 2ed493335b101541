/*
 * Stops the AudioSource on this object, fetched in Start, when a Player-tagged collider enters its
 * trigger.
 */
using UnityEngine;

public class ThroatSinging : MonoBehaviour
{
    public AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("Player") && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}

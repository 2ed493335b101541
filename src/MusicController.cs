/*
 * Plays named background tracks through one AudioSource: Awake maps five names to clips set in the
 * inspector, StartMusic swaps the clip and plays it at the stored volume, and UpdateVolume keeps
 * the stored and applied volume in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour
{
    public Dictionary<string, AudioClip> trackList;
    public AudioClip track1, track2, track3, track4, track5;
    public AudioSource audioSource;

    public float volume;

    private void Awake()
    {
        //Set dictionary of tracks
        trackList = new Dictionary<string, AudioClip>();
        trackList.Add("theme", track1);
        trackList.Add("minimal", track2);
        trackList.Add("somber", track3);
        trackList.Add("staccato", track4);
        trackList.Add("climax", track5);
        audioSource = GetComponent<AudioSource>();
    }

    public void StartMusic(string title)
    {
        // A name not among the five throws KeyNotFoundException here; the exception below covers a
        // name whose clip was left unassigned.
        audioSource.clip = trackList[title];
        UpdateVolume(volume);
        
        if(audioSource.clip != null)
        {
            audioSource.Play();
        }
        else
        {
            throw new System.Exception("Track " + title + " doesn't seem to exist!");
        }
    }

    public void StopMusic()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    public void UpdateVolume(float newVolume)
    {
        volume = newVolume;
        audioSource.volume = volume;
    }
}

/*
 * Ends the game when the player walks in. The first entry unlocks the morning achievement if Steam
 * is running and plays the attached timeline. PlayEnding is a coroutine that shows the phone,
 * starts the theme, plays the ending voiceover with subtitles and loads the credits after the clip
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class EndingTrigger : MonoBehaviour
{
    // Component References
    public bool triggered;
    public Transform phoneModel;
    public AudioSource audioSource;
    public AudioClip endingVO;
    public TextAsset subtitles;
    public PlayableDirector playableDirector;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        playableDirector = GetComponent<PlayableDirector>();
    }

    void OnTriggerEnter(Collider collider) {
        // Guarded by triggered, so only the first entry by the player plays the timeline.
        if (collider.CompareTag("Player") && !triggered) {
            triggered = true;

            // The achievement is only attempted when the Steam manager has initialized.
            if (SteamManager.Initialized) {
                GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_REACH_MORNING);
            }

            StartEnding();
        }
    }

    public IEnumerator PlayEnding() {
        // Enable phone model and play phone call
        phoneModel.gameObject.SetActive(true);

        GameController.gc.music.StartMusic("theme");

        audioSource.clip = endingVO;
        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(subtitles);

        // The wait equals the clip's length, so the scene changes as the voiceover finishes.
        yield return new WaitForSeconds(audioSource.clip.length);

        // The fade is started as a coroutine and the credits scene is loaded straight after it.
        StartCoroutine(GameController.gc.FadeToBlack(2));
        SceneManager.LoadScene("credits");

    }

    public void StartEnding() {
        playableDirector.Play();
    }
}

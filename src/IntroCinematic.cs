/*
 * Plays the opening cinematic: a black screen, a camera move with voiceover and subtitles, timed
 * credit and title cards, then the location captions before control returns to the player. A
 * second coroutine watches for Pause the whole time and, when it is pressed, jumps straight to the
 * same end state. Both paths set hasBeenPlayed, which Start checks before playing. All card and
 * caption text comes from the string table through LoadStrings.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroCinematic : MonoBehaviour, IManagedStrings
{
    public Image fadeToBlackImage;
    public AudioSource voiceover;
    public AudioSource sfx;
    public AudioSource locationalAudio;

    public MusicController music;
    public AmbientAudioController ambientAudio;

    public Text locationText1;
    public Text locationText2;

    public bool playIntroOnAwake;

    public IntroCamera introCamera;

    public Text credits1;
    public Text credits2;
    public Text title;

    public string locationText1String, locationText2String;

    public string credits1String, credits2String, titleString;

    public string locationText1ID, locationText2ID;

    public string credits1ID, credits2ID, titleID;

    public TextAsset subtitles;

    public bool hasBeenPlayed;

    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);

        music = GameController.gc.music;
        ambientAudio = GameController.gc.ambientAudio;

        credits1.enabled = false;
        credits2.enabled = false;
        title.enabled = false;

        locationText1.enabled = false;
        locationText2.enabled = false;

        // When the intro is not played, the ambient audio that the intro would start is started
        // here instead.
        if (playIntroOnAwake && !hasBeenPlayed) {
            // Both coroutines are started by name so that PlayIntro can later stop SkipIntro by
            // name.
            StartCoroutine("PlayIntro");
        } else {
            ambientAudio.StartAmbientAudio();
        }
    }

    public IEnumerator PlayIntro() {
        locationalAudio.Stop();
        // SkipIntro runs alongside the rest of this coroutine and reads the Pause button directly
        // from the input system.
        StartCoroutine("SkipIntro");

        ambientAudio.StopAllAmbientAudio();
        Color newColor = new Color(0, 0, 0, 1);
        // The overlay is made fully opaque at once, so the 3 s wait below is spent on a black
        // screen.
        fadeToBlackImage.color = newColor;

        music.StartMusic("theme");

        GameController.gc.pc.playerCamera.enabled = false;
        introCamera.camera.enabled = true;
        

        // NoInput holds the player still until the final step, or until a skip, sets Normal.
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);

        yield return new WaitForSeconds(3);
        introCamera.MoveCamera();

        // The fade from black and the voiceover start together, and the next step waits for the
        // clip's full length.
        StartCoroutine(FadeFromBlack());
        voiceover.Play();
        GameController.gc.dialogue.DisplaySubtitles(subtitles);
        yield return new WaitForSeconds(voiceover.clip.length);
        StartCoroutine(FadeToBlack());
        sfx.Play();

        // After the voiceover the sequence takes a further 41 s: each card shows for 3 s after a 6
        // s gap, and the captions follow.
        yield return new WaitForSeconds(6);

        credits1.text = credits1String;
        credits1.enabled = true;

        yield return new WaitForSeconds(3);
        credits1.enabled = false;

        yield return new WaitForSeconds(6);

        credits2.text = credits2String;
        credits2.enabled = true;

        yield return new WaitForSeconds(3);
        credits2.enabled = false;

        yield return new WaitForSeconds(6);

        title.text = titleString;
        title.enabled = true;

        yield return new WaitForSeconds(3);

        // The cameras are swapped and the overlay is cleared instantly while the title is still
        // shown, so the title stays on screen over the player's view for 3 more seconds.
        GameController.gc.pc.playerCamera.enabled = true;
        introCamera.camera.enabled = false;

        newColor = new Color(0, 0, 0, 0);
        fadeToBlackImage.color = newColor;

        yield return new WaitForSeconds(3);
        title.enabled = false;

        yield return new WaitForSeconds(3);

        locationText1.text = locationText1String;
        locationText1.enabled = true;

        yield return new WaitForSeconds(4);

        // The ambient and location sounds start together with the second caption.
        ambientAudio.StartAmbientAudio();
        locationalAudio.Play();

        locationText2.text = locationText2String;
        locationText2.enabled = true;

        yield return new WaitForSeconds(4);

        locationText1.enabled = false;
        locationText2.enabled = false;

        // SkipIntro is stopped before control returns, so a later Pause press no longer resets the
        // scene.
        StopCoroutine("SkipIntro");

        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);

        hasBeenPlayed = true;

        yield return null;
    }

    public IEnumerator SkipIntro() {
        while(true) {
            if (ReInput.players.GetPlayer(0).GetButtonDown("Pause")) {
                // Stops the intro and any fade it started, then clears the screen as the intro's end does.
                StopAllCoroutines();
                // The overlay is cleared directly because the fade coroutines were stopped
                // partway.
                fadeToBlackImage.color = new Color(0, 0, 0, 0);

                voiceover.Stop();
                GameController.gc.dialogue.StopSubtitles();
                sfx.Stop();
                ambientAudio.StartAmbientAudio();
                locationalAudio.Play();

                GameController.gc.pc.playerCamera.enabled = true;
                introCamera.camera.enabled = false;

                title.enabled = false;
                credits1.enabled = false;
                credits2.enabled = false;

                locationText1.enabled = false;
                locationText2.enabled = false;

                GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);

                hasBeenPlayed = true;

                yield break;
            }
            yield return null;
        }
    }

    public IEnumerator FadeToBlack() {
        Debug.Log("Fading to Black");
        // Each frame adds 0.01 to the alpha, so a full fade takes about 100 frames and its speed
        // depends on the frame rate. The loop ends on the first frame that the alpha reaches or
        // passes 1.
        while (fadeToBlackImage.color.a < 1) {
            Color newColor = new Color(0, 0, 0, fadeToBlackImage.color.a + 0.01f);

            fadeToBlackImage.color = newColor;
            yield return null;
        }
    }

    public IEnumerator FadeFromBlack() {
        Debug.Log("Fading from Black");
        // This mirrors FadeToBlack, removing 0.01 of alpha per frame until it reaches or drops
        // below 0.
        while (fadeToBlackImage.color.a > 0) {
            Color newColor = new Color(0, 0, 0, fadeToBlackImage.color.a - 0.01f);

            fadeToBlackImage.color = newColor;
            yield return null;
        }
    }

    /// <summary>
    /// These values are copied into the Text components only when each card is shown.
    /// </summary>
    public void LoadStrings() {
        credits1String = GameController.gc.strings.GetString(credits1ID);
        credits2String = GameController.gc.strings.GetString(credits2ID);
        titleString = GameController.gc.strings.GetString(titleID);

        locationText1String = GameController.gc.strings.GetString(locationText1ID);
        locationText2String = GameController.gc.strings.GetString(locationText2ID);
    }
}

/*
 * Controls the opening sequence. When playIntroOnAwake is set, Start silences audio and disables
 * the player camera and input. After a short wait it either plays the intro timeline with
 * localized credits, title and location texts, or calls SkipToEnd if a loaded save says the intro
 * already ran. SkipToEnd hides the texts, stops subtitles, restores ambient audio and hands
 * control back to the player camera with normal input. Without playIntroOnAwake, the texts are
 * hidden and ambient audio starts at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Playables;

public class StartIntro : MonoBehaviour, IManagedStrings, ISaveLoad
{
  public AudioSource locationalAudio;
  public AmbientAudioController ambientAudio;
  public bool playIntroOnAwake;

  public string locationText1String;
  public string locationText2String;
  public string credits1String;
  public string credits2String;
  public string titleString;

  public string locationText1ID;
  public string locationText2ID;
  public string credits1ID;
  public string credits2ID;
  public string titleID;

  public TextAsset subtitles;

  public Text locationText1;
  public Text locationText2;
  public Text credits1;
  public Text credits2;
  public Text title;

  public PlayableDirector playableDirector;
  /// <summary>
  /// Saved and loaded so a returning player skips the timeline; set both when the timeline starts
  /// and when it is skipped.
  /// </summary>
  public bool hasBeenPlayed;

  public Camera introCamera;

    // Start is called before the first frame update
    void Start()
    {
      GameController.gc.strings.RegisterManageStringObject(this);
      GameController.gc.save.RegisterSaveObject(this);
      ambientAudio = GameController.gc.ambientAudio;

      playableDirector = GetComponent<PlayableDirector>();

      if(playIntroOnAwake == true)
      {
        locationalAudio.Stop();
        ambientAudio.StopAllAmbientAudio();
        GameController.gc.pc.playerCamera.enabled = false;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);

        StartCoroutine(InitIntroTimeline());
      }
      else
      {
        credits1.enabled = false;
        credits2.enabled = false;
        title.enabled = false;
        locationText1.enabled = false;
        locationText2.enabled = false;
        // Ambient audio starts here directly because no intro will start it through SkipToEnd.
        ambientAudio.StartAmbientAudio();
      }

    }

    public IEnumerator InitIntroTimeline()
    {
      // hasBeenPlayed and the string fields are read only after this half-second wait, so values
      // set by OnLoad or LoadStrings during it are used.
      yield return new WaitForSeconds(0.5f);
      if(hasBeenPlayed)
      {
        SkipToEnd();
      }
      else
      {
        credits1.text = credits1String;
        credits2.text = credits2String;
        title.text = titleString;
        locationText1.text = locationText1String;
        locationText2.text = locationText2String;
        Debug.Log("starting intro");
        GameController.gc.music.StartMusic("theme");
        // Set before the timeline plays, so a save made during the intro already records it as
        // played.
        hasBeenPlayed = true;
        playableDirector.Play();
      }
    }

    public void SkipToEnd()
    {
      credits1.enabled = false;
      credits2.enabled = false;
      title.enabled = false;
      locationText1.enabled = false;
      locationText2.enabled = false;
      GameController.gc.dialogue.StopSubtitles();
      ambientAudio.StartAmbientAudio();
      // Switches from the intro camera back to the player camera and returns player input, undoing
      // what Start disabled.
      introCamera.enabled = false;
      GameController.gc.pc.playerCamera.enabled = true;
      GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
      hasBeenPlayed = true;
    }

    public void LoadStrings()
    {
      Debug.Log("intro strings loaded");
      credits1String = GameController.gc.strings.GetString(credits1ID);
      credits2String = GameController.gc.strings.GetString(credits2ID);
      titleString = GameController.gc.strings.GetString(titleID);
      locationText1String = GameController.gc.strings.GetString(locationText1ID);
      locationText2String = GameController.gc.strings.GetString(locationText2ID);
    }

    public void OnSave(string file)
    {
      ES2.Save(hasBeenPlayed, file + "?tag=IntroHasBeenPlayed");
    }

    public void OnLoad(string file)
    {
      hasBeenPlayed = ES2.Load<bool>(file + "?tag=IntroHasBeenPlayed");
      Debug.Log("loaded IntroHasBeenPlayed: " + hasBeenPlayed);
    }
}

/*
 * Plays this object's voice-over once on interaction, with a spotlight and a changed
 * post-processing profile, and stores that it has played. OnInteract unlocks a tape and starts
 * PlayVOSequence unless hasBeenTriggered is set. The coroutine disables interaction for the clip
 * length plus one second, then restores the profile and player state, marks the button as used and
 * saves. No lights or barrier are changed here. OnLoad reapplies the used look when the saved flag
 * is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class VO_Mines : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public string displayName;
    public string displayNameID;
    public Light spotlight;
    public Light buttonLight;
    public AudioSource audioSource;
    public Material emissiveMat;
    public Material regularMat;
    public PostProcessingProfile regular;
    public PostProcessingProfile during_vo;
    private PostProcessingBehaviour post_processing;
    public bool hasBeenTriggered;
    public TextAsset subtitles;

    // Start is called before the first frame update
    void Start()
    {
        // Registration lets the managers call OnSave, OnLoad and LoadStrings later.
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
        
        // Cleared in Start, so OnLoad must run afterward for a saved true to hold.
        hasBeenTriggered = false;
        spotlight.enabled = false;

        post_processing = GameController.gc.pc.playerCamera.GetComponent<PostProcessingBehaviour>();
    }

    public void OnInteract()
    {
        if (!hasBeenTriggered)
        {
            GameController.gc.UnlockTapeAndCheckProgress();

            StartCoroutine(PlayVOSequence());
        }
    }

    IEnumerator PlayVOSequence()
    {
        // Set before the first yield, so a second interaction during playback is refused.
        hasBeenTriggered = true;

        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInteract);

        post_processing.profile = during_vo;

        spotlight.enabled = true;
        audioSource.Play();

        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_mines_subtitles);

        // For example, an 18 s clip blocks interaction for 19 s.
        yield return new WaitForSeconds(audioSource.clip.length + 1);

        spotlight.enabled = false;

        buttonLight.enabled = false;

        Material[] newMats = { regularMat };

        // All material slots are replaced by the single regularMat.
        GetComponent<Renderer>().materials = newMats;

        post_processing.profile = regular;

        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);

        GameController.gc.save.SaveGame();

        yield return null;
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
    }

    public void OnSave(string file)
    {
        ES2.Save(hasBeenTriggered, file + "?tag=VO_Mines");
        Debug.Log("Saved: VO_Mines: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        // The tag matches OnSave; on true, only the button light and material change.
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=VO_Mines");

        if (hasBeenTriggered)
        {
            buttonLight.enabled = false;
            Material[] newMats = { regularMat };
            GetComponent<Renderer>().materials = newMats;
        }
    }
}

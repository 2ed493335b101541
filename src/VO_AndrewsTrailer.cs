/*
 * Plays a one-time voice-over scene when its button is used. The first interaction unlocks a tape
 * through the game controller and starts a coroutine. The coroutine blocks player interaction,
 * switches the camera's post-processing profile, and darkens the room with a spotlight and barrier
 * shown while the audio and subtitles play. Afterwards it restores the lights it turned off, dims
 * the button by swapping in the plain material, returns control and saves. hasBeenTriggered is the
 * only saved state, and loading it reapplies the used-button look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class VO_AndrewsTrailer : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    #region Fields
    public string displayName;
    public string displayNameID;
    public Light sinkLight;
    public Light tableLight;
    public Light directionalLight;
    public bool turnSinkLightBackOn;
    public bool turnTableLightBackOn;
    public Light spotlight;
    public Light buttonLight;

    public AudioSource audioSource;

    public GameObject barrier;

    public Material emissiveMat;
    public Material regularMat;
    public PostProcessingProfile regular;
    public PostProcessingProfile during_vo;

    private PostProcessingBehaviour post_processing;

    public bool hasBeenTriggered;
    public TextAsset subtitles;
    #endregion

    #region Prototypes
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        hasBeenTriggered = false;
        spotlight.enabled = false;
        barrier.SetActive(false);
        // The post-processing component comes from the player camera, so the player controller
        // must already exist when Start runs.
        post_processing = GameController.gc.pc.playerCamera.GetComponent<PostProcessingBehaviour>();
    }

    public void OnInteract()
    {
        // StartCoroutine runs the sequence up to its first yield at once, so hasBeenTriggered is
        // already true when this call returns and further clicks do nothing.
        if (!hasBeenTriggered)
        {
            GameController.gc.UnlockTapeAndCheckProgress();
            StartCoroutine(PlayVOSequence());
        }
    }

    private IEnumerator PlayVOSequence()
    {
        hasBeenTriggered = true;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInteract);
        post_processing.profile = during_vo;

        // Only lights that were on are recorded, so at the end the room is restored as it was
        // found rather than lighting lamps that had been off.
        turnSinkLightBackOn = false;
        if (sinkLight.enabled)
        {
            sinkLight.enabled = false;
            turnSinkLightBackOn = true;
        }

        if (tableLight.enabled)
        {
            tableLight.enabled = false;
            turnTableLightBackOn = true;
        }

        directionalLight.enabled = false;
        barrier.SetActive(true);
        spotlight.enabled = true;

        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_andrew_subtitles);
        // The scene lasts the clip length plus one second; for example, a 40 s clip holds the dark
        // room for 41 s.
        yield return new WaitForSeconds(audioSource.clip.length + 1);

        barrier.SetActive(false);
        spotlight.enabled = false;
        directionalLight.enabled = true;

        if (turnSinkLightBackOn)
        {
            sinkLight.enabled = true;
        }
        if (turnTableLightBackOn)
        {
            tableLight.enabled = true;
        }

        buttonLight.enabled = false;
        Material[] newMats = { regularMat };
        // Assigning a one-element array replaces every material slot, leaving the renderer with
        // only regularMat.
        GetComponent<Renderer>().materials = newMats;

        post_processing.profile = regular;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        // The save happens after the flag is set and the visuals are restored, so the stored value
        // is true.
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
        ES2.Save(hasBeenTriggered, file + "?tag=VO_AndrewsTrailer");
        Debug.Log("Saved: VO_AndrewsTrailer: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=VO_AndrewsTrailer");
        // Only the used state changes visuals here; a false value leaves the inspector's lit
        // button and material as they are.
        if (hasBeenTriggered)
        {
            buttonLight.enabled = false;
            Material[] mats = { regularMat };
            GetComponent<Renderer>().materials = mats;
        }
    }
    #endregion
}

/*
 * Plays a one-time voice-over scene in the bunker when its button is used. The first interaction
 * unlocks a tape and starts a coroutine. The coroutine records which nearby lights are on,
 * switches them off, and shows a spotlight, a body, and TV light and static while the audio and
 * subtitles play. It then hides those props, relights only the recorded lights, dims the button,
 * restores the post-processing profile and player state, and saves. Only hasBeenTriggered is
 * saved, and loading it reapplies the used-button look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class VO_Bunker : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    #region Fields
    public string displayName;
    public string displayNameID;
    public Light[] lightsNearby;
    public List<Light> lightsToTurnBackOn;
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

    public GameObject body;
    public Light tvLight;
    public MeshRenderer tvStatic;
    #endregion

    #region Prototypes
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        // The list is created at Start, so it begins empty whatever the inspector held.
        lightsToTurnBackOn = new List<Light>();
        hasBeenTriggered = false;
        spotlight.enabled = false;
        body.SetActive(false);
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

    private IEnumerator PlayVOSequence()
    {
        // The snapshot is taken before any light changes, so lights that were already off are left
        // off both during and after the scene.
        foreach (Light light in lightsNearby)
        {
            if (light.enabled == true)
            {
                lightsToTurnBackOn.Add(light);
            }
        }

        hasBeenTriggered = true;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInteract);
        post_processing.profile = during_vo;

        //turn off lights nearby
        foreach(Light light in lightsToTurnBackOn)
        {
            light.enabled = false;
        }
        spotlight.enabled = true;
        // The body and the TV light and static are shown only while the voice-over plays; Start
        // hides the body, and the sequence hides all three again afterwards.
        body.SetActive(true);
        tvLight.enabled = true;
        tvStatic.enabled = true;

        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_bunker_subtitles);
        // Waits for the clip length plus one second; for example, a 30 s clip keeps the scene up
        // for 31 s.
        yield return new WaitForSeconds(audioSource.clip.length + 1);

        spotlight.enabled = false;
        body.SetActive(false);
        tvLight.enabled = false;
        tvStatic.enabled = false;
        foreach (Light light in lightsToTurnBackOn)
        {
            light.enabled = true;
        }
        buttonLight.enabled = false;
        Material[] newMats = { regularMat };
        // A one-element array replaces all material slots with regularMat, which is the same
        // used-button look that OnLoad applies.
        GetComponent<Renderer>().materials = newMats;

        post_processing.profile = regular;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        // The save comes after hasBeenTriggered is set, so a reload skips the scene and shows the
        // dimmed button.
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
        ES2.Save(hasBeenTriggered, file + "?tag=VO_Bunker");
        Debug.Log("Saved: VO_Bunker: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=VO_Bunker");
        // A false value changes nothing, so the button keeps its inspector materials and light.
        if (hasBeenTriggered)
        {
            buttonLight.enabled = false;
            Material[] mats = { regularMat };
            GetComponent<Renderer>().materials = mats;
        }
    }
    #endregion
}

/*
 * Plays a voice-over once when the player interacts with this object, and persists that fact.
 * OnInteract unlocks a tape and starts PlayVOSequence while hasBeenTriggered is false. The
 * sequence records which nearby lights are on, turns them off, and shows the barrier and spotlight
 * while the clip and subtitles play. After the clip plus one second, it restores those lights, the
 * profile and player state, then marks the button as used and saves. OnLoad brings back the used
 * appearance from a saved true flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class VO_LiliansTrailer : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public string displayName;
    public string displayNameID;
    public Light[] lightsNearby;

    public List<Light> lightsToTurnBackOn;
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

    // Start is called before the first frame update
    void Start()
    {
        // Registering lets the save and string managers call this object's interface methods
        // later.
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
        
        // The list starts empty here and is filled once per sequence; the hasBeenTriggered guard
        // stops it running twice.
        lightsToTurnBackOn = new List<Light>();
        hasBeenTriggered = false;
        spotlight.enabled = false;

        barrier.SetActive(false);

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
        // Lights that are already off are skipped, so they are not switched on when the scene
        // ends.
        foreach (Light light in lightsNearby)
        {
            if (light.enabled)
            {
                lightsToTurnBackOn.Add(light);
            }
        }

        // Reached before the first yield, so the flag is true as soon as OnInteract's
        // StartCoroutine call returns.
        hasBeenTriggered = true;

        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInteract);

        post_processing.profile = during_vo;

        foreach (Light light in lightsToTurnBackOn)
        {
            light.enabled = false;
        }

        barrier.SetActive(true);

        spotlight.enabled = true;
        audioSource.Play();

        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_peyton_subtitles);

        // A 25 s clip, for example, yields a 26 s wait before restoring the scene.
        yield return new WaitForSeconds(audioSource.clip.length + 1);

        barrier.SetActive(false);

        spotlight.enabled = false;

        foreach (Light light in lightsToTurnBackOn)
        {
            light.enabled = true;
        }

        buttonLight.enabled = false;

        Material[] newMats = { regularMat };

        // The renderer keeps only one material afterward.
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
        ES2.Save(hasBeenTriggered, file + "?tag=VO_LiliansTrailer");
        Debug.Log("Saved: VO_School: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        // Start set this flag to false; loading after Start restores the true state and the used
        // button look.
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=VO_LiliansTrailer");

        if (hasBeenTriggered)
        {
            buttonLight.enabled = false;
            Material[] newMats = { regularMat };
            GetComponent<Renderer>().materials = newMats;
        }
    }
}

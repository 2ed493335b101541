/*
 * Plays this object's voice-over once on interaction, dimming the shed and directional lights
 * while it runs, and persists that it has played. OnInteract unlocks a tape and starts
 * PlayVOSequence only if hasBeenTriggered is false. The coroutine blocks interaction, swaps the
 * post-processing profile, turns off the lights, and shows the barrier and spotlight during the
 * clip plus one second. It then reverses those steps, marks the button as used and saves. OnLoad
 * restores the used look from a saved true flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class VO_FarmShed : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public string displayName;
    public string displayNameID;

    public Light shedLight;
    public Light directionalLight;
    public bool turnLightBackOn;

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
        
        // Registration lets the save and string managers call back into this object.
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        // Start sets the flag to false, so OnLoad must run after Start for a saved value to last.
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
        hasBeenTriggered = true;

        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInteract);

        post_processing.profile = during_vo;

        // turnLightBackOn records whether shedLight was lit, so the light is restored only if it
        // was on beforehand.
        turnLightBackOn = false;

        if (shedLight.enabled)
        {
            shedLight.enabled = false;
            turnLightBackOn = true;
        }

        // The directional light is not recorded and is switched back on unconditionally afterward.
        directionalLight.enabled = false;

        barrier.SetActive(true);

        spotlight.enabled = true;
        audioSource.Play();

        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_farmshed_subtitles);

        // For example, a 12 s clip keeps the scene active for 13 s.
        yield return new WaitForSeconds(audioSource.clip.length + 1);

        barrier.SetActive(false);

        spotlight.enabled = false;

        directionalLight.enabled = true;

        if (turnLightBackOn)
        {
            shedLight.enabled = true;
        }

        buttonLight.enabled = false;

        Material[] newMats = { regularMat };

        // The renderer ends up with a single material, regularMat.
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
        ES2.Save(hasBeenTriggered, file + "?tag=VO_FarmShed");
        Debug.Log("Saved: VO_FarmShed: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        // The tag must match OnSave's; on true, only the button light and material are updated.
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=VO_FarmShed");

        if (hasBeenTriggered)
        {
            buttonLight.enabled = false;
            Material[] newMats = { regularMat };
            GetComponent<Renderer>().materials = newMats;
        }
    }
}

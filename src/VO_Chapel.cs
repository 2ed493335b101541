/*
 * Plays a one-time voice-over scene in the chapel when its button is used. The first interaction
 * unlocks a tape and starts a coroutine that blocks interaction, switches post-processing, and
 * shows fires and people while the audio and subtitles play. Afterwards it hides them, dims the
 * button, grants a Steam achievement when Steam is initialized, unlocks the inner door, returns
 * control and saves. Loading a triggered state reapplies the dimmed button and the door unlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class VO_Chapel : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    #region Fields
    public string displayName;
    public string displayNameID;
    public GameObject fires;
    public GameObject people;

    public AudioSource audioSource;

    public Light buttonLight;

    public Material emissiveMat;
    public Material regularMat;
    public PostProcessingProfile regular;
    public PostProcessingProfile during_vo;

    private PostProcessingBehaviour post_processing;

    public bool hasBeenTriggered;
    public TextAsset subtitles;
    public Door chapelInnerDoor;
    #endregion

    #region Prototypes
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        // Start resets the flag to false, so the value that counts comes from OnLoad or from an
        // interaction.
        hasBeenTriggered = false;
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
        hasBeenTriggered = true;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInteract);

        post_processing.profile = during_vo;
        // Fires and people stay active only for the voice-over and are switched off again after
        // the wait.
        fires.SetActive(true);
        people.SetActive(true);

        audioSource.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_chapel_subtitles);
        // The wait is the clip length plus one second, so a 60 s clip keeps the scene for 61 s.
        yield return new WaitForSeconds(audioSource.clip.length + 1);

        buttonLight.enabled = false;
        Material[] newMats = { regularMat };
        GetComponent<Renderer>().materials = newMats;

        fires.SetActive(false);
        people.SetActive(false);
        post_processing.profile = regular;

        //chapel achievement
        if (SteamManager.Initialized)
        {
            // The achievement is granted only when Steam reports it is initialized; otherwise it
            // is skipped and this code does not try again.
            GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_CHAPEL);
        }

        // The inner door opens only after the voice-over finishes, which ties access beyond it to
        // completing this scene.
        chapelInnerDoor.UnlockDoor();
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
        ES2.Save(hasBeenTriggered, file + "?tag=VO_Chapel");
        Debug.Log("Saved: VO_Chapel: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=VO_Chapel");
        if (hasBeenTriggered)
        {
            buttonLight.enabled = false;
            Material[] mats = { regularMat };
            GetComponent<Renderer>().materials = mats;
            // The unlock is applied again on load, so a save made after the scene restores with
            // the inner door open.
            chapelInnerDoor.UnlockDoor();
        }
    }
    #endregion
}

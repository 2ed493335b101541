/*
 * Runs a tape player linked to a TV. Before the tape has been watched, interacting shows a
 * description toast and opens the inventory with this object as the receiver. Handing over the
 * item named vhs_tape starts playback and removes the item, and any other item shows a refusal
 * toast. Once the tape has been watched, interacting replays it directly. PlayTape turns the TV on
 * if needed, swaps the static for the video mesh, runs the clip with subtitles, then restores the
 * static and marks the tape watched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class VCR : MonoBehaviour, IInteractable, IManagedStrings, IReceiveInventoryItem, ISaveLoad
{
    #region Fields
    public string displayName;
    public string displayNameID;
    public string descriptionText;
    public string descriptionTextID;
    public string wrongItemText;
    public string wrongItemTextID;

    public AudioSource audio;
    public TV tv;
    public Toast toast;

    public bool currentlyPlaying;
    public bool hasBeenWatched;
    public TextAsset subtitles;
    #endregion

    #region Prototypes
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        audio = GetComponent<AudioSource>();
        toast = GetComponent<Toast>();
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        if (!hasBeenWatched)
        {
            toast.SetText(descriptionText);
            toast.CreateToastUI(UIToast.ToastPosition.Inventory);
            // Passing this makes the VCR the receiver, so the item the player picks comes back
            // through ReceiveInventoryItem.
            GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);
        }
        else
        {
            StartCoroutine(PlayTape());
        }
    }

    public void ReceiveInventoryItem(InventoryItem item)
    {
        // Matching uses the item's object name, so only an item named exactly vhs_tape starts
        // playback.
        switch (item.name)
        {
            case "vhs_tape":
                
                StartCoroutine(PlayTape());

                GameController.gc.pc.inventory.RemoveFromInventory(item);                
                return;
            default:

                toast.SetText(wrongItemText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);
                return;
        }
    }

    public IEnumerator PlayTape()
    {
        // Both colliders stay disabled for the whole playback, so neither the TV nor the VCR can
        // be interacted with until the final steps turn them back on.
        tv.GetComponent<Collider>().enabled = false;
        transform.GetComponent<Collider>().enabled = false;
        currentlyPlaying = true;

        if (!tv.active)
        {
            // OnInteract toggles the TV, so it is called only when the TV is off; calling it while
            // the TV was on would switch it off.
            tv.OnInteract();
        }
        yield return new WaitForSeconds(1f);

        //disable static, enable video
        tv.tvStatic.GetComponent<MeshRenderer>().enabled = false;
        tv.videoPlayback.GetComponent<MeshRenderer>().enabled = true;
        VideoPlayer videoPlayer = tv.videoPlayback.GetComponent<VideoPlayer>();
        videoPlayer.Play();
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_rectory2f_subtitles);


        //play video 
        yield return new WaitForSeconds((float)videoPlayer.clip.length);
        // Stop runs after a wait equal to the clip length in seconds, so a 90 s clip keeps the
        // colliders off for about 91 s, counting the opening second of static.
        videoPlayer.Stop();

        //disable video, enable static
        tv.videoPlayback.GetComponent<MeshRenderer>().enabled = false;
        tv.tvStatic.GetComponent<MeshRenderer>().enabled = true;
        hasBeenWatched = true;
        currentlyPlaying = false;
        tv.GetComponent<Collider>().enabled = true;
        transform.GetComponent<Collider>().enabled = true;
        yield return null;
    }
    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        descriptionText = GameController.gc.strings.GetString(descriptionTextID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }

    public void OnSave(string file)
    {
        // The tag has no per-object prefix, so every VCR writing to the same save file shares this
        // one value.
        ES2.Save(hasBeenWatched, file + "?tag=_hasBeenWatched");
        Debug.Log("Saved: hasBeenWatched: " + hasBeenWatched);
    }

    public void OnLoad(string file)
    {
        hasBeenWatched = ES2.Load<bool>(file + "?tag=_hasBeenWatched");
        Debug.Log("Loaded: hasBeenWatched: " + hasBeenWatched);
    }
    #endregion
}

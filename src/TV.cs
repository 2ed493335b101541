/*
 * Runs a television that the player switches on and off: each interaction flips the active flag
 * and sets the child light and the static mesh renderer to match. The same on/off mapping is
 * applied at Start and after loading, so the visuals always follow the flag. It registers with the
 * game controller's save and string managers, which call back into LoadStrings, OnSave and OnLoad.
 * VCR also drives this object, calling OnInteract and swapping the static and video meshes during
 * playback.
 */
using UnityEngine;

public class TV : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    #region Fields
    public string displayName;
    public string displayNameID;
    public string tvID;

    public bool active;
    public bool hasBeenTriggered;

    public Light light;
    public GameObject tvStatic;
    public GameObject videoPlayback;

    public AudioSource audio;
    public AudioClip interactSound;
    public AudioClip tvStaticSound;
    public AudioClip videoSound;

    public TextAsset subtitles;
    #endregion

    #region Prototypes
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        // Looked up at Start, so any Light assigned in the inspector is replaced by the first
        // Light found on this object or its children.
        light = GetComponentInChildren<Light>();
        audio = GetComponent<AudioSource>();

        //if active, always visible
        if (active)
        {
            light.enabled = true;
            tvStatic.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            light.enabled = false;
            tvStatic.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        // The click sound plays on both branches, whether the set is being switched on or off.
        audio.PlayOneShot(interactSound);
        if (active)
        {
            active = false;

            light.enabled = false;
            tvStatic.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            active = true;

            light.enabled = true;
            tvStatic.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
    }

    public void OnSave(string file)
    {
        // Tags take the form file?tag=<tvID>_active, so each set needs its own tvID to keep its
        // values apart in a shared file.
        ES2.Save(active, file + "?tag=" + tvID + "_active");
        Debug.Log("Saved: " + tvID + "_active: " + active);
        ES2.Save(hasBeenTriggered, file + "?tag=" + tvID + "_hasBeenTriggered");
        Debug.Log("Saved: " + tvID + "_hasBeenTriggered: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        active = ES2.Load<bool>(file + "?tag=" + tvID + "_active");
        Debug.Log("Loaded: " + tvID + "_active: " + active);
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=" + tvID + "_hasBeenTriggered");
        Debug.Log("Loaded: " + tvID + "_hasBeenTriggered: " + hasBeenTriggered);

        // Loading changes only the flags, so the light and static renderer are set again here;
        // hasBeenTriggered is restored but does not affect visuals.
        if (active)
        {
            light.enabled = true;
            tvStatic.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            light.enabled = false;
            tvStatic.GetComponent<MeshRenderer>().enabled = false;
        }
    }
    #endregion
}

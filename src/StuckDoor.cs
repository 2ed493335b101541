/*
 * An interactable door that never opens. Each interaction plays the stuck sound at half volume and
 * shows a localized toast. Its display name and message come from the string manager it registers
 * with in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StuckDoor : MonoBehaviour, IInteractable, IManagedStrings
{
    public string displayName;
    public string displayNameID;
    public Toast toast;
    public string stuckText;
    public string stuckTextID;

    [SerializeField] Collider col;
    public AudioSource audio;
    public AudioClip stuckSound;

    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
        toast = GetComponent<Toast>();
        col = GetComponent<Collider>();
        audio = GetComponent<AudioSource>();
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        // PlayOneShot lets repeated interactions overlap instead of cutting off the previous
        // sound.
        audio.PlayOneShot(stuckSound, 0.5f);
        toast.SetText(stuckText);
        toast.CreateToastUI(UIToast.ToastPosition.Default);
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        stuckText = GameController.gc.strings.GetString(stuckTextID);
    }
}

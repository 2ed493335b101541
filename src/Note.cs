/*
 * Represents an in-world note. On interaction it checks whether the note can be read, fires a
 * one-time message on the first read, switches the flashlight on if needed and opens a note UI
 * that reads its pages. When the note can't be read, it shows a toast with the unreadable text
 * instead. The pages are NotePage components on the same object, reordered in Start by pageNum.
 * Text comes from the string manager, and the read flag is saved and loaded under a tag built from
 * displayNameID.
 */
using UnityEngine;

public class Note : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    [SerializeField]
    private string displayName;
    public string unreadableText;

    public string displayNameID;
    public string unreadableTextID;

    [SerializeField]
    private NotePage[] pages;
    public Toast toast;
    public int totalPages;
    public GameObject noteUI;
    public Sprite bgSprite;
    public bool isReadable;
    public bool isDisplayed = false;
    public bool hasBeenRead = false;
    public bool needsLightToRead = false;
    public Light nearestLight;

    public string methodToTrigger;

    public AudioSource audioSource;

    public Flashlight flashlight;
    public bool flashlightAlreadyOn;
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
        GameController.gc.save.RegisterSaveObject(this);
        hasBeenRead = false;
        isDisplayed = false;
        toast = GetComponent<Toast>();
        pages = GetComponents<NotePage>();
        audioSource = GetComponent<AudioSource>();
        flashlight = GameController.gc.pc.flashlight;

        // Pages are placed by their 1-based pageNum, so pageNum 1 goes to slot 0. A number outside
        // 1 to the page count throws, and a duplicate number leaves another slot null.
        NotePage[] orderedPages = new NotePage[pages.Length];
        foreach(NotePage page in pages) {
            int index = page.pageNum - 1;
            orderedPages[index] = page;
        }
        pages = orderedPages;

        totalPages = pages.Length;
    }

    public string GetDisplayName() {
        return displayName;
    }

    public void OnInteract() {
        isReadable = DetermineIfReadable();
        if (isReadable) {
            if (!hasBeenRead) {
                TriggerOnFirstRead();
            }

            // Records whether the flashlight was already on, so the note UI turns it off on exit
            // only if it was switched on here.
            if (!flashlight.active) {
                flashlight.TurnOnFlashLight();
                flashlightAlreadyOn = false;
            }
            else {
                flashlightAlreadyOn = true;
            }
            CreateNoteUI();
            audioSource.Play();
        } else {
            toast.SetText(unreadableText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }

    public void CreateNoteUI() {
        GameObject noteUIInstance = Instantiate(noteUI);
        UINote ui = noteUIInstance.GetComponent<UINote>();
        ui.turnFlashlightOffOnExit = !flashlightAlreadyOn;
        ui.ConstructUINote(this);
        isDisplayed = true;
        hasBeenRead = true;
        // The player gets no input while the note UI is shown.
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);
    }

    public string GetPageText(int pageNum) {
        // pageNum is 1-based here, matching the ordering done in Start.
        return pages[pageNum - 1].text;
    }

    public bool DetermineIfReadable() {
        // With batteries the note is always readable. Without them it is unreadable only when it
        // needs light and neither the flashlight nor nearestLight is enabled.
        if (flashlight.hasBatteries) {
            return true;
        } else if (needsLightToRead) {
            if (GameController.gc.pc.flashlight.active || nearestLight.enabled) {
                //if flashlight is on or light is on then it's readable
                return true;
            }
            return false;
        }
        return true;
    }

    public void TriggerOnFirstRead() {
        // An empty methodToTrigger sends nothing; otherwise SendMessage calls the method of that
        // name on this GameObject's components.
        if (methodToTrigger.Length > 0) {
            SendMessage(methodToTrigger);
        }
    }

    public void LoadStrings() {
        unreadableText = GameController.gc.strings.GetString(unreadableTextID);
        displayName = GameController.gc.strings.GetString(displayNameID);
    }

    public void OnSave(string file) {
        // The tag is the file plus displayNameID, so notes sharing an ID share one saved flag.
        ES2.Save(hasBeenRead, file + "?tag=" + displayNameID + "_hasBeenRead");
        Debug.Log("Saving: " + displayNameID + "_hasBeenRead = " + hasBeenRead);
    }

    public void OnLoad(string file) {
        hasBeenRead = ES2.Load<bool>(file + "?tag=" + displayNameID + "_hasBeenRead");
        Debug.Log("Loading: " + displayNameID + "_hasBeenRead = " + hasBeenRead);
    }
}

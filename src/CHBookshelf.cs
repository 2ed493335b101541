/*
 * An interactable bookshelf that shows its passages one per interaction, cycling through them.
 * This works only while the player's flashlight is active or the nearest room light is enabled.
 * Otherwise it shows an unreadable message and the position does not advance. LoadStrings rebuilds
 * the texts array from the string manager as exactly three passages, one per ID.
 */
using UnityEngine;

public class CHBookshelf : MonoBehaviour, IInteractable, IManagedStrings
{
    /// <summary>
    /// This class has no save hooks, so the reading position is not stored.
    /// </summary>
    public int currentTextIndex;
    public string[] texts;
    public string unreadableText;
    public Toast toast;
    public Light nearestLight;

    [SerializeField]
    string displayName;
    [SerializeField]
    public string displayNameID;
    [SerializeField]
    public string unreadableTextID;
    [SerializeField]
    public string ch_bookshelfID_1;
    [SerializeField]
    public string ch_bookshelfID_2;
    [SerializeField]
    public string ch_bookshelfID_3;
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
        toast = GetComponent<Toast>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        if (DetermineIfReadable())
        {
            toast.SetText(texts[currentTextIndex]);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
            // Example: with three texts and index 2, texts[2] is shown and the index becomes 3,
            // then wraps to 0.
            currentTextIndex++;
            if (currentTextIndex >= texts.Length)
            {
                currentTextIndex = 0;
            }
        }
        else
        {
            toast.SetText(unreadableText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }

    //reading on the bookshelf can only be done when a light is on in the room or the player's flashlight is on
    public bool DetermineIfReadable()
    {
        if(GameController.gc.pc.flashlight.active || nearestLight.enabled)
        {
            return true;
        }
        return false;
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        unreadableText = GameController.gc.strings.GetString(unreadableTextID);
        texts = new string[] { GameController.gc.strings.GetString(ch_bookshelfID_1), GameController.gc.strings.GetString(ch_bookshelfID_2), GameController.gc.strings.GetString(ch_bookshelfID_3) };
    }
}

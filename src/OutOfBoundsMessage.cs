/*
 * Shows a localized toast when the player enters this trigger, at most once until something leaves
 * it.
 */
using UnityEngine;

public class OutOfBoundsMessage : MonoBehaviour, IManagedStrings
{
    public Toast toast;
    //strings
    public string message;
    public string messageID;
    private bool needsReset;

    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
		toast = GetComponent<Toast>();
		needsReset = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !needsReset)
        {
            toast.SetText(message);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
            needsReset = true;
        }
    }

    /// <summary>
    /// Any collider leaving clears the flag, not only the player.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        needsReset = false;
    }

    public void LoadStrings()
    {
        message = GameController.gc.strings.GetString(messageID);
    }
}

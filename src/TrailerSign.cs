/*
 * A sign that only supplies a localized display name for interaction, and interacting with it does
 * nothing.
 */
using UnityEngine;

public class TrailerSign : MonoBehaviour, IInteractable, IManagedStrings
{
    public string displayName;
    public string displayNameID;

    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
    }

    public string GetDisplayName()
    {
        return displayName;
    }
    public void OnInteract()
    {

    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
    }
}

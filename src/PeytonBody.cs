/*
 * Body the player can examine. The first interaction shows one toast and reveals a child Note by
 * enabling its renderer and collider; later interactions show a different toast. Start hides the
 * note and clears the checked flag. OnLoad restores the flag and sets the note's visibility to
 * match, and LoadStrings fills the display name and both toast texts.
 */
using UnityEngine;

public class PeytonBody : MonoBehaviour, IInteractable, ISaveLoad, IManagedStrings
{
  public Toast toast;
  public Note note;
  [SerializeField] private string displayName;

  // Localization IDs
  public string displayNameID;

  [SerializeField] private bool hasBeenChecked;
  public string unCheckedText;
  public string checkedText;
  public string unCheckedTextID;
  public string checkedTextID;

  void Start()
  {
    GameController.gc.save.RegisterSaveObject(this);
    GameController.gc.strings.RegisterManageStringObject(this);
    // Every start begins unchecked; a saved value comes back only through OnLoad.
    hasBeenChecked = false;
    toast = GetComponent<Toast>();
    // Requires a Note among this object's children. Its renderer and collider are switched
    // together so it can be seen and touched only once revealed.
    note = GetComponentInChildren<Note>();
    note.GetComponent<Renderer>().enabled = false;
    note.GetComponent<Collider>().enabled = false;
  }

    void Update()
    {

    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
      if(hasBeenChecked == false)
      {
        toast.SetText(unCheckedText);
        toast.CreateToastUI(UIToast.ToastPosition.Default);
        note.GetComponent<Renderer>().enabled = true;
        note.GetComponent<Collider>().enabled = true;
        hasBeenChecked = true;
      }
      else
      {
        toast.SetText(checkedText);
        toast.CreateToastUI(UIToast.ToastPosition.Default);
      }
    }
    public void OnSave(string file)
    {
      // The tag is fixed, so only one such body can be stored per save file.
      ES2.Save(hasBeenChecked, file + "?tag=peytonBody_hasBeenChecked");
      Debug.Log("Saving: peytonBody_hasBeenChecked");
    }

    public void OnLoad(string file)
    {
      hasBeenChecked = ES2.Load<bool>(file + "?tag=peytonBody_hasBeenChecked");
      Debug.Log("Loading: peytonBody_hasBeenChecked");
      if(hasBeenChecked == true)
      {
        note.GetComponent<Renderer>().enabled = true;
        note.GetComponent<Collider>().enabled = true;
      }
      else
      {
        note.GetComponent<Renderer>().enabled = false;
        note.GetComponent<Collider>().enabled = false;
      }
    }

    public void LoadStrings()
    {
      displayName = GameController.gc.strings.GetString(displayNameID);
      unCheckedText = GameController.gc.strings.GetString(unCheckedTextID);
      checkedText = GameController.gc.strings.GetString(checkedTextID);
    }
}

/*
 * Combination padlock the player interacts with. OnInteract opens a padlock UI instance that is
 * given this component, and the UI passes the entered digits back through InputCode. A correct
 * code shows a toast, enables and unlocks the parent door, and hides and disables the lock; a
 * wrong code only shows a toast. Localized texts arrive through LoadStrings, and the unlocked
 * state is saved under the object's name and applied again on load.
 */
using UnityEngine;
using UnityEngine.UI;

public class Padlock : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public bool isActive;
    public bool isDisplayed;
    public string displayName;
    /// <summary>
    /// The correct combination, compared position by position with the entered digits.
    /// </summary>
    public int[] digits;

    public GameObject padlockUI;
    public Toast toast;
    // Toast
    public string incorrectText;
    public string correctText;

    // Localization IDs
    public string displayNameID;
    public string incorrectTextID;
    public string correctTextID;

    public Door door;

    public bool hasBeenUnlocked;

    void Start()
    {
      GameController.gc.strings.RegisterManageStringObject(this);
      GameController.gc.save.RegisterSaveObject(this);

      toast = GetComponent<Toast>();
      door = GetComponentInParent<Door>();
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
      // Opens the UI only when the lock is active, not already shown and not yet unlocked, so
      // repeated interaction cannot stack UI instances.
      if(isActive == true && isDisplayed == false && hasBeenUnlocked == false)
      {
          CreatePadlockUI();
      }

    }

    public void CreatePadlockUI()
    {
        GameObject go = Instantiate(padlockUI);
        go.GetComponent<UIPadlock>().ConstructUIPadlock(this);
        isDisplayed = true;
        // Input is blocked and the cursor is freed so the player works the padlock UI instead of
        // moving.
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);

        // Show the cursor
        Cursor.lockState = CursorLockMode.None;
    	Cursor.visible = true;
    }

    public void InputCode(int[] inputs)
    {
        bool result = ValidateCode(inputs);
        if (result == true)
        {
          toast.SetText(correctText);
          toast.CreateToastUI(UIToast.ToastPosition.Default);
          door.enabled = true;
          door.UnlockDoor();
          hasBeenUnlocked = true;
          GetComponent<MeshRenderer>().enabled = false;
          GetComponent<Collider>().enabled = false;
        }
        else
        {
          toast.SetText(incorrectText);
          toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }

    public bool ValidateCode(int[] inputs)
    {
      // Reads entries 0 to 3, so inputs must hold at least four values, and the loop needs digits
      // to be at least as long as inputs. For example, digits 1,2,3,4 against input 1,2,9,4
      // returns false at index 2.
      Debug.Log("Input " + inputs[0] + inputs[1] + inputs[2] + inputs[3]);
      for (int i = 0; i < inputs.Length; i++)
      {
        if (inputs[i] != digits[i])
        {
          return false;
        }
      }
      return true;
    }

    public void LoadStrings()
    {
      displayName = GameController.gc.strings.GetString(displayNameID);
      incorrectText = GameController.gc.strings.GetString(incorrectTextID);
      correctText = GameController.gc.strings.GetString(correctTextID);
    }

    public void OnSave(string file)
    {
      // The tag includes the object name, so each padlock needs a distinct name to keep its own
      // entry.
      ES2.Save(hasBeenUnlocked, file + "?tag=" + gameObject.name + "_hasBeenUnlocked");
      Debug.Log("Saved: Padlock_hasBeenUnlocked " + hasBeenUnlocked);
    }

    public void OnLoad(string file)
    {
      hasBeenUnlocked = ES2.Load<bool>(file + "?tag=" + gameObject.name + "_hasBeenUnlocked");
      Debug.Log("Loaded: Padlock_hasBeenUnlocked " + hasBeenUnlocked);
      if(hasBeenUnlocked == true)
      {
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<Collider>().enabled = false;
        door.enabled = true;
        door.UnlockDoor();
      }
    }

}

/*
 * Shows the use-item tutorial when the player enters this object's trigger, but only while armed
 * and after the inventory tutorial has been dismissed. Entering disarms it and spawns the prompt
 * UI with the player set to NoInput; pressing Interact or Inventory removes it and restores
 * Normal. Only the armed flag is saved and loaded.
 */
using UnityEngine;

// After having the inventory opened before, tells the player how to use an item from their inventory by
// a trigger

public class TutorialPromptUseItem : MonoBehaviour, ISaveLoad, IManagedStrings
{
    public string tutorialText;
    public string tutorialTextID;
    public string action;

    public GameObject promptUI;
    public GameObject promptUIInstance;

    public bool isActive;
    public bool isDisplayed;
    public bool hasBeenDisplayed;

    public TutorialPromptInventory prevTutorial;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        isDisplayed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDisplayed)
        {
            // Both buttons are read each frame, so whichever of the two the player presses first
            // closes the prompt.
            if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Interact") || Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Inventory"))
            {
                isDisplayed = false;
                Destroy(promptUIInstance);
                GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
            }
        }
    }

    public void CreateTutorialUI()
    {
        promptUIInstance = Instantiate(promptUI);
        promptUIInstance.GetComponent<UITutorialPrompt>().ConstructTutorialPrompt(tutorialText, action);
        isDisplayed = true;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);
    }

    private void OnTriggerEnter(Collider other)
    {
        // prevTutorial.hasBeenDisplayed is set only when the inventory prompt is dismissed, so an
        // earlier entry leaves isActive true and a later entry into the trigger still works.
        if(isActive && prevTutorial.hasBeenDisplayed && other.CompareTag("Player"))
        {
            isActive = false;
            CreateTutorialUI();
        }
    }

    public void LoadStrings()
    {
        tutorialText = GameController.gc.strings.GetString(tutorialTextID);
    }

    public void OnSave(string file)
    {
        ES2.Save(isActive, file + "?tag=TutorialUseItemPrompt_active");
        Debug.Log("saved TutorialUseItemPrompt_active: " + isActive);
    }

    public void OnLoad(string file)
    {
        isActive = ES2.Load<bool>(file + "?tag=TutorialUseItemPrompt_active");
        Debug.Log("loaded TutorialUseItemPrompt_active: " + isActive);
    }
}

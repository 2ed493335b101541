/*
 * Shows the inventory tutorial once the player's inventory holds the wirecutters, and removes it
 * when Inventory is pressed, marking it as shown. While the prompt is visible the player is in
 * NoInput state. Only hasBeenDisplayed is saved and loaded; isActive keeps its inspector value and
 * isDisplayed starts false in Start.
 */
using UnityEngine;

// Lets player know how to access inventory once they have the wirecutters

public class TutorialPromptInventory : MonoBehaviour, ISaveLoad, IManagedStrings
{
    public string tutorialText;
    public string tutorialTextID;
    public string action;

    public GameObject promptUI;
    public GameObject promptUIInstance;

    public bool isActive;
    public bool isDisplayed;
    public bool hasBeenDisplayed;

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
        // !isActive stops this from spawning the UI again each frame while the prompt is open,
        // since the wirecutters stay in the inventory.
        if(!isActive && !hasBeenDisplayed && GameController.gc.pc.inventory.CheckInventory("wirecutters"))
        {
            isActive = true;
            isDisplayed = true;
            CreateTutorialUI();
        }

        if (isDisplayed && Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Inventory"))
        {
            isActive = false;
            isDisplayed = false;
            // Set only here, on dismissal; TutorialPromptUseItem reads it to unlock its own
            // prompt.
            hasBeenDisplayed = true;

            Destroy(promptUIInstance);
            GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        }
    }

    public void CreateTutorialUI()
    {
        promptUIInstance = Instantiate(promptUI);
        promptUIInstance.GetComponent<UITutorialPrompt>().ConstructTutorialPrompt(tutorialText, action);
        isDisplayed = true;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);
    }

    public void LoadStrings()
    {
        tutorialText = GameController.gc.strings.GetString(tutorialTextID);
    }

    public void OnSave(string file)
    {
        // Saving the shown flag is what prevents a repeat after loading: without it, still holding
        // the wirecutters would trigger the prompt again.
        ES2.Save(hasBeenDisplayed, file + "?tag=TutorialInventoryPrompt_displayed");
        Debug.Log("saved TutorialInventoryPrompt_displayed: " + hasBeenDisplayed);
    }

    public void OnLoad(string file)
    {
        hasBeenDisplayed = ES2.Load<bool>(file + "?tag=TutorialInventoryPrompt_displayed");
        Debug.Log("loaded TutorialInventoryPrompt_displayed: " + hasBeenDisplayed);
    }
}

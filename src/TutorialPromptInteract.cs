/*
 * Shows a one-time interact tutorial the first time the player's interaction component reports a
 * highlighted object while the prompt is armed. Showing it disarms the prompt, spawns the UI and
 * sets the player to NoInput; pressing Interact removes the UI and returns the player to Normal.
 * The armed flag is saved and loaded under its own tag, and the text comes from the string
 * manager.
 */
using UnityEngine;

// Detecting when the player focuses on an interactable object to teach the player about the interact mechanic 

public class TutorialPromptInteract : MonoBehaviour, ISaveLoad, IManagedStrings
{
    public string tutorialText;
    public string tutorialTextID;
    public string action;

    public GameObject promptUI;
    public GameObject promptUIInstance;

    public bool isActive;
    public bool isDisplayed;

    public PlayerInteract interact;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        // Taken from the game controller in Start, replacing any inspector value; Update
        // dereferences it every frame.
        interact = GameController.gc.pc.interact;

        isDisplayed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(isActive && interact.currentHighlightedObject != null)
        {
            isActive = false;
            CreateTutorialUI();
        }

        // This runs in the same frame the prompt may have just been shown, so an Interact press on
        // that frame closes it at once.
        if (isDisplayed && Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Interact"))
        {
            isDisplayed = false;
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
        ES2.Save(isActive, file + "?tag=TutorialInteractPrompt_active");
        Debug.Log("saved TutorialInteractPrompt_active: " + isActive);
    }

    public void OnLoad(string file)
    {
        isActive = ES2.Load<bool>(file + "?tag=TutorialInteractPrompt_active");
        Debug.Log("loaded TutorialInteractPrompt_active: " + isActive);
    }
}

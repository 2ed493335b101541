/*
 * Shows a one-time flashlight tutorial prompt: while armed and once the batteries are picked up,
 * pressing Interact spawns the prompt UI and sets the player to NoInput; pressing Flashlight then
 * removes it and restores Normal control. The armed flag goes through the save system, and the
 * prompt text comes from the string manager by ID.
 */
using UnityEngine;

public class TutorialPromptFlashlight : MonoBehaviour, ISaveLoad, IManagedStrings
{
    public string tutorialText;
    public string tutorialTextID;
    public string action;

    public GameObject promptUI;
    public GameObject promptUIInstance;

    public bool isActive;
    public bool isDisplayed;

    public FlashlightBatteries batteries;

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
        // isActive is cleared before showing, so the prompt appears at most once per armed state;
        // an Interact press only counts after batteries.pickedUp is true.
        if (isActive && batteries.pickedUp && Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Interact"))
        {  
            isActive = false;
            CreateTutorialUI();
        }

        if(isDisplayed && Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Flashlight"))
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
        ES2.Save(isActive, file + "?tag=TutorialFlashlightPrompt_active");
        Debug.Log("saved TutorialFlashlightPrompt_active: " + isActive);
    }

    public void OnLoad(string file)
    {
        // Restores the armed flag, so a prompt already shown stays off after loading.
        isActive = ES2.Load<bool>(file + "?tag=TutorialFlashlightPrompt_active");
        Debug.Log("loaded TutorialFlashlightPrompt_active: " + isActive);
    }
}

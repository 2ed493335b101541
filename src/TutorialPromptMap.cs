/*
 * Shows the map tutorial right after the note closes: while armed, Update watches note.isDisplayed
 * and spawns the prompt on the frame it goes from true to false. The prompt holds the player in
 * NoInput until Map is pressed, which also disarms the component. Start arms it, and OnLoad
 * replaces the flag with the saved value.
 */
using UnityEngine;

// Right after the player closes the map note, tells them they can check their map

public class TutorialPromptMap : MonoBehaviour, ISaveLoad, IManagedStrings
{
    public string tutorialText;
    public string tutorialTextID;
    public string action;

    public GameObject promptUI;
    public GameObject promptUIInstance;

    public bool isActive;
    public bool isDisplayed;
    public bool noteActiveLastFrame;

    public Note note;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);

        isActive = true;
        isDisplayed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(isActive)
        {
            // noteActiveLastFrame records that the note was open; the else branch fires once on
            // the first closed frame, e.g. open on frame 10 and closed on frame 11 spawns the
            // prompt on frame 11.
            if(note.isDisplayed)
            {
                noteActiveLastFrame = true;
            }
            else if(!note.isDisplayed && noteActiveLastFrame)
            {
                noteActiveLastFrame = false;
                CreateTutorialUI();
            }

            // This check sits inside isActive and dismissal clears isActive, so nothing here runs
            // after Map is pressed.
            if (isDisplayed && Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Map"))
            {
                isActive = false;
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
    public void LoadStrings()
    {
        tutorialText = GameController.gc.strings.GetString(tutorialTextID);
    }

    public void OnSave(string file)
    {
        ES2.Save(isActive, file + "?tag=TutorialMapPrompt_active");
        Debug.Log("saved TutorialMapPrompt_active: " + isActive);
    }

    public void OnLoad(string file)
    {
        isActive = ES2.Load<bool>(file + "?tag=TutorialMapPrompt_active");
        Debug.Log("loaded TutorialMapPrompt_active: " + isActive);
    }
}

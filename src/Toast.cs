/*
 * Shows a toast message. CreateToastUI instantiates the toastUI prefab, passes it the current text
 * and a position, marks the toast displayed and read, and puts the player in NoInput. Callers set
 * the text with SetText first, as Note does.
 */
using UnityEngine;


public class Toast : MonoBehaviour
{
    public string text;
    public GameObject toastUI;
    public bool isActive = false;
    public bool isDisplayed = false;
    public bool hasBeenRead = false;


    // Start is called before the first frame update
    void Start()
    {
        hasBeenRead = false;
        isDisplayed = false;
    }

    public void CreateToastUI(UIToast.ToastPosition toastPosition = UIToast.ToastPosition.Default) {
        GameObject toastUIInstance = Instantiate(toastUI);
        toastUIInstance.GetComponent<UIToast>().ConstructUIToast(text, toastPosition);
        isDisplayed = true;
        hasBeenRead = true;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);
    }

    public void SetText(string text) {
        this.text = text;
    }

    public string GetText() {
        return text;
    }
}

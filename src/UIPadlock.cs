/*
 * Runs a four-digit combination dial panel for a Padlock. Awake builds parallel arrays of dial
 * objects, digit texts and digit values, starting at 8, 8, 7, 7, and places the selection
 * highlight on the first dial. ConstructUIPadlock binds the padlock, reparents the panel under the
 * UI canvas and writes the starting digits. Each frame, Update moves the selection, turns the
 * selected dial up or down, or submits the digits to the padlock and closes. Moving the selection
 * starts a smoothed slide of the highlight that Update advances in unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using Rewired.Demos;

public class UIPadlock : MonoBehaviour
{
    [SerializeField] private GameObject canvas;
    [SerializeField] private RectTransform rect;
    [SerializeField] private GameObject dial1;
    [SerializeField] private GameObject dial2;
    [SerializeField] private GameObject dial3;
    [SerializeField] private GameObject dial4;
    [SerializeField] private Text text1;
    [SerializeField] private Text text2;
    [SerializeField] private Text text3;
    [SerializeField] private Text text4;
    private Padlock padlock;
    [SerializeField] Text[] texts;
    /// <summary>
    /// Same order as texts and dials: index i is the value shown by texts[i] on dials[i].
    /// </summary>
    [SerializeField] int[] inputs;
    [SerializeField] GameObject[] dials;
    public int activeButtonIndex;
    public GameObject activeButtonImage;
    public RectTransform activeButtonRect;
    public Vector3 startLerpPos;
    public Vector3 newActivePos;
    public bool lerping;
    public float currentLerpTime;
    public float lerpTime;
    public Transform[] controlPrompts;

    private void Awake() {
        canvas = GameObject.Find("UI Canvas");
        rect = GetComponent<RectTransform>();
        // Starting digits shown whenever the panel opens.
        inputs = new int[] { 8, 8, 7, 7 };
        // text1 to text4 and dial1 to dial4 must already be assigned when Awake runs, because
        // these arrays copy the references at that point.
        texts = new Text[] { text1, text2, text3, text4 };
        dials = new GameObject[]{ dial1, dial2, dial3, dial4 };
        activeButtonIndex = 0;
        activeButtonImage = transform.Find("ActiveButtonImage").gameObject;
        activeButtonRect = activeButtonImage.GetComponent<RectTransform>();
        activeButtonRect.anchoredPosition = dials[0].GetComponent<RectTransform>().anchoredPosition;


        foreach (Transform t in controlPrompts) {
            var controllerGlyphs = t.GetComponent<ShowControllerGlyphs>();
            controllerGlyphs.displayed = true;
            controllerGlyphs.image.enabled = false;
            controllerGlyphs.keyText.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The index checks here keep SelectNextButton and SelectPreviousButton within 0 to 3.
        if (ReInput.players.GetPlayer(0).GetButtonDown("Next Inventory Item") && activeButtonIndex < texts.Length-1)
            SelectNextButton();

        if (ReInput.players.GetPlayer(0).GetButtonDown("Previous Inventory Item") && activeButtonIndex > 0)
            SelectPreviousButton();

        // Up on the D-pad or the positive side of Move Vertical advances the dial; the negative
        // side or D-pad Down reverses it.
        if (ReInput.players.GetPlayer(0).GetButtonDown("DPad Up") || ReInput.players.GetPlayer(0).GetButtonDown("Move Vertical"))
            AdvanceDial(activeButtonIndex);

        if (ReInput.players.GetPlayer(0).GetButtonDown("DPad Down") || ReInput.players.GetPlayer(0).GetNegativeButtonDown("Move Vertical"))
            ReverseDial(activeButtonIndex);
        
        // Confirm or Interact submits the four digits as they stand and closes the panel.
        if (ReInput.players.GetPlayer(0).GetButtonDown("Confirm") || ReInput.players.GetPlayer(0).GetButtonDown("Interact")) {
            padlock.InputCode(inputs);
            CloseUIPadlock();
        }

        if (lerping) {
            // Unscaled time keeps the highlight moving even when Time.timeScale is 0. The clamp
            // stops the progress overshooting 1.
            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;
            // Smootherstep curve 6t^5 - 15t^4 + 10t^3, which eases in and out. For example, t =
            // 0.25 gives about 0.104 and t = 0.5 gives 0.5.
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            activeButtonRect.anchoredPosition = Vector3.Lerp(startLerpPos, newActivePos, perc);

            // The clamp above makes perc reach exactly 1, which ends the slide and resets the
            // timer for the next one.
            if (perc >= 1) {
                currentLerpTime = 0f;
                lerping = false;
            }
        }
    }

    /// <summary>
    /// Must follow Awake, which builds texts and inputs and finds the canvas.
    /// </summary>
    public void ConstructUIPadlock(Padlock padlock) {
        this.padlock = padlock;
        transform.SetParent(canvas.transform, false);
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = inputs[i].ToString();
        }

        foreach (Transform t in controlPrompts) {
            var controllerGlyphs = t.GetComponent<ShowControllerGlyphs>();
            controllerGlyphs.displayed = true;
        }
    }

    /// <summary>
    /// Restores normal time and player state and locks and hides the cursor. It then clears the
    /// padlock's display flag and hides every prompt part before destroying the panel.
    /// </summary>
    public void CloseUIPadlock()
    {
        Time.timeScale = 1f;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        padlock.isDisplayed = false;

        foreach (Transform t in controlPrompts) {
            var controllerGlyphs = t.GetComponent<ShowControllerGlyphs>();
            controllerGlyphs.displayed = false;
            controllerGlyphs.image.enabled = false;
            controllerGlyphs.keyText.enabled = false;
            controllerGlyphs.actionText.enabled = false;
            controllerGlyphs.bg.enabled = false;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Reads the digit from the label text, not from inputs. A label that fails to parse counts as
    /// 0, so it advances to 1. The value wraps from 9 to 0.
    /// </summary>
    public void AdvanceDial(int dialNum)
    {
        Text text = texts[dialNum];
        int.TryParse(text.text, out int currentDialInput);
        currentDialInput += 1;
        if (currentDialInput > 9) {
            currentDialInput = 0;
        }
        inputs[dialNum] = currentDialInput;
        text.text = currentDialInput.ToString();
        
    }

    /// <summary>
    /// Same as AdvanceDial in reverse; the value wraps from 0 to 9.
    /// </summary>
    public void ReverseDial(int dialNum) {
        Text text = texts[dialNum];
        int.TryParse(text.text, out int currentDialInput);
        currentDialInput -= 1;
        if (currentDialInput < 0) {
            currentDialInput = 9;
        }
        inputs[dialNum] = currentDialInput;
        text.text = currentDialInput.ToString();
    }

    /// <summary>
    /// Same submit path as Confirm in Update, for use as a button callback.
    /// </summary>
    public void InputCode() {
        padlock.InputCode(inputs);
        CloseUIPadlock();
    }

    /// <summary>
    /// The slide starts from the highlight's current position, so a move started during another
    /// slide continues smoothly from where the highlight is.
    /// </summary>
    public void SelectNextButton() {
        startLerpPos = activeButtonRect.anchoredPosition;
        activeButtonIndex++;
        newActivePos = dials[activeButtonIndex].GetComponent<RectTransform>().anchoredPosition;
        lerping = true;
    }

    public void SelectPreviousButton() {
        startLerpPos = activeButtonRect.anchoredPosition;
        activeButtonIndex--;
        newActivePos = dials[activeButtonIndex].GetComponent<RectTransform>().anchoredPosition;
        lerping = true;
    }
}

/*
 * Shows one note as a paged text panel and lets the player leaf through it until closing it. Awake
 * caches the canvas, child widgets and control prompts, and ConstructUINote then binds a Note,
 * reparents the panel under that canvas and shows page 1. Update reads Rewired actions and the
 * mouse each frame to move between pages or close. Stepping past either end closes the panel.
 * CloseNoteUI restores time scale and player state, clears the note's display flags, and destroys
 * this object, so each panel is used for one viewing.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired.Demos;

public class UINote : MonoBehaviour
{
    [SerializeField] private GameObject canvas;
    [SerializeField] private RectTransform rect;
    [SerializeField] private Image image;
    [SerializeField] private Text noteText;
    [SerializeField] private Text pageText;
    [SerializeField] private Note note;
    public int currentPage;
    public int totalPages;
    public bool turnFlashlightOffOnExit;
    public Transform[] controlPrompts;

    private void Awake()
    {
        // Found by name at runtime, which replaces any value assigned in the inspector.
        canvas = GameObject.Find("UI Canvas");
        rect = GetComponent<RectTransform>();
        // These lookups need children with exactly these names; if one is missing, Find returns
        // null and the GetComponent call throws.
        image = transform.Find("BG Image").GetComponent<Image>();
        noteText = transform.Find("Note Text").GetComponent<Text>();
        pageText = transform.Find("Page Text").GetComponent<Text>();

        // Prompts are marked as displayed while their glyph image and key text are hidden, so only
        // their remaining parts show.
        foreach(Transform t in controlPrompts)
        {
            var controllerGlyphs = t.GetComponent<ShowControllerGlyphs>();
            controllerGlyphs.displayed = true;
            controllerGlyphs.image.enabled = false;
            controllerGlyphs.keyText.enabled = false;
        }
    }
    // Update is called once per frame
    private void Update()
    {
        Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
        // Interact closes the note from any page.
        if (player.GetButtonDown("Interact")) {
            CloseNoteUI();
        }

        // Next Page or left click advances; on the last page the same input closes the note
        // instead. For example, with totalPages 3 and currentPage 3, it closes.
        if (player.GetButtonDown("Next Page") || Input.GetMouseButtonDown(0)) {
            if (currentPage < totalPages) {
                GoToPage(currentPage + 1);
            } else if (currentPage == totalPages) {
                CloseNoteUI();
            }
        } else if (player.GetButtonDown("Previous Page") || Input.GetMouseButtonDown(1))
        {
            // Previous Page or right click goes back; on page 1 it closes instead, so both ends of
            // the note act as exits.
            if (currentPage > 1) {
                GoToPage(currentPage - 1);
            }
            else if (currentPage == 1) {
                CloseNoteUI();
            }
        }
    }

    /// <summary>
    /// Must run after Awake, because it uses the canvas and text widgets cached there. Passing
    /// false to SetParent keeps the panel's local layout instead of its world position.
    /// </summary>
    public void ConstructUINote(Note note) {
        this.note = note;
        this.currentPage = 1;
        this.totalPages = note.totalPages;

        transform.SetParent(canvas.transform, false);

        noteText.supportRichText = true;
        // Turns the two-character sequence backslash-n stored in the note text into real line
        // breaks.
        string text = note.GetPageText(currentPage).Replace("\\n", System.Environment.NewLine);
        noteText.text = text;
        this.UpdatePageText();
        
        image.sprite = note.bgSprite;

        // Unlike Awake, this also hides the action text and background of each prompt.
        foreach (Transform t in controlPrompts) {
            var controllerGlyphs = t.GetComponent<ShowControllerGlyphs>();
            controllerGlyphs.displayed = true;
            controllerGlyphs.image.enabled = false;
            controllerGlyphs.keyText.enabled = false;
            controllerGlyphs.actionText.enabled = false;
            controllerGlyphs.bg.enabled = false;
        }
    }

    /// <summary>
    /// Builds the footer from the current page and total. For page 1 of 3 it gives "  1 / 3 &gt;",
    /// and for page 3 of 3 it gives "&lt; 3 / 3  ". Two spaces stand in for a missing arrow so the
    /// footer keeps its width.
    /// </summary>
    public void UpdatePageText() {
        var prevArrow = "";
        if (this.currentPage > 1) {
            prevArrow = "< ";
        } else {
            prevArrow = "  ";
        }
        string pageTextString = prevArrow + this.currentPage + " / " + this.totalPages;
        if (this.currentPage < this.totalPages) {
            pageTextString += " >";
        } else {
            pageTextString += "  ";
        }
        pageText.text = pageTextString;
    }

    /// <summary>
    /// Does no range check; the callers in Update only pass pages from 1 to totalPages.
    /// </summary>
    public void GoToPage(int pageNum) {
        currentPage = pageNum;
        string text = note.GetPageText(currentPage).Replace("\\n", System.Environment.NewLine);
        noteText.text = text;
        UpdatePageText();
    }

    public void CloseNoteUI()
    {
        // Sets time back to normal speed before handing control back to the player.
        Time.timeScale = 1f;
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        if (turnFlashlightOffOnExit)
        {
            GameController.gc.pc.flashlight.TurnOffFlashlight();
        }
        // Clears both flags on the note so it can be opened again later.
        note.flashlightAlreadyOn = false;
        note.isDisplayed = false;

        foreach (Transform t in controlPrompts) {
            var controllerGlyphs = t.GetComponent<ShowControllerGlyphs>();
            controllerGlyphs.displayed = false;
        }

        Destroy(gameObject);
    }
}

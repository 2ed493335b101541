/*
 * Shows the player's obtained items as a horizontal row of slots centred on the selection, with
 * the selected slot largest. A shrunk main-camera image and the item description appear beside the
 * row. DisplayInventory builds the slots, shrinks the camera view and takes input away;
 * CloseInventory destroys the slots, restores the view and can hand control back. Selecting the
 * next or previous item moves currentlySelectedSlot and starts a timed slide that Update drives
 * until it finishes. OnGUI rewrites the description each GUI pass, replacing the emptyText
 * placeholder that LoadStrings supplies.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Rewired.Demos;
using System.Collections.Generic;

public class UIInventory : MonoBehaviour, IManagedStrings
{
    public UIManager ui;

    public bool active;

    public Image panel;

    public RawImage screenshot;
    public RectTransform screenshotRect;
    
    PlayerInventory inventory;
    /// <summary>
    /// Holds one slot per obtained item, in inventory order, so list index i matches index i of the
    /// obtained-only list that OnGUI reads.
    /// </summary>
    List<GameObject> inventorySlots;
    public GameObject slotPrefab;

    public GameObject selectedItemBorder;
    public RectTransform selectedItemRect;

    public Text descriptionText;

    public Transform[] controlPrompts;

    [SerializeField]
    private float initSlotX;
    [SerializeField]
    private float initSlotY;
    [SerializeField]
    private float slotOffset;
    /// <summary>
    /// A slot's scale is maxSlotScale minus its distance in slots from the selection, clamped
    /// between minSlotScale and maxSlotScale.
    /// </summary>
    public float maxSlotScale;
    public float minSlotScale;

    public int numSlots;
    public int currentlySelectedSlot;

    public string emptyText;
    public string emptyTextID;

    public bool lerping;
    /// <summary>
    /// Set to -1 or 1 by StartLerp. It is the step, in slots, from a slot's new display position
    /// back to where that slot began the slide.
    /// </summary>
    public int lerpDirection;
    public float lerpTime;
    public float currentLerpTime;

    public Vector3 startPos;
    public Vector3 endPos;


    void Start()
    {
        // Registers for localized strings; emptyText has no text until LoadStrings runs.
        GameController.gc.strings.RegisterManageStringObject(this);
        ui = FindObjectOfType<UIManager>();

        inventory = GameController.gc.pc.inventory;
        inventorySlots = new List<GameObject>();

        panel = GetComponent<Image>();
        // The panel, border, description and prompts all stay hidden until DisplayInventory turns
        // them on.
        panel.enabled = false;
        

        selectedItemBorder = transform.Find("Selected Item").gameObject;
        selectedItemBorder.GetComponent<Image>().enabled = false;
        selectedItemRect = selectedItemBorder.GetComponent<RectTransform>();

        descriptionText = transform.Find("Description Text").GetComponent<Text>();
        descriptionText.enabled = false;

        foreach (Transform controlPromptTransform in controlPrompts)
        {
            ShowControllerGlyphs scg = controlPromptTransform.GetComponent<ShowControllerGlyphs>();
            scg.displayed = false;
            scg.image.enabled = false;
            scg.keyText.enabled = false;
            scg.actionText.enabled = false;
            scg.bg.enabled = false;
        }

        // The main camera's view is the first RawImage under MainCameraCanvas; ShrinkMainCamera
        // and ExpandMainCamera resize it.
        screenshot = GameObject.Find("MainCameraCanvas").GetComponentInChildren<RawImage>();
        screenshotRect = screenshot.GetComponent<RectTransform>();
    }

    void Update()
    {
        // StartLerp sets lerping, and EndLerp clears it once the slide reaches its end.
        if (lerping)
        {
            LerpInventorySlots();
        }
    }

    void OnGUI()
    {
        if (active)
        {
            // Slots are built only for obtained items, so the slot index counts those alone.
            List<InventoryItem> obtainedItems = inventory.inventory.FindAll(item => item.obtained);
            // Guards the index when no item has been obtained yet.
            if (obtainedItems.Count > 0)
            {
                descriptionText.text = obtainedItems[currentlySelectedSlot].description;
            }
        }
    }

    private void ConstructInventoryUI()
    {
        if (inventory.inventory.Count == 0)
        {
            return;
        }
        // Integer division already floors, so 5 obtained items give 2 and 4 give 2; the middle slot
        // starts selected.
        int position = inventory.inventory.FindAll(item => item.obtained).Count / 2;
        currentlySelectedSlot = position;

        numSlots = 0;

        // Items not yet obtained get no slot, so numSlots can be smaller than the inventory count.
        foreach (InventoryItem item in inventory.inventory)
        {
            if (item.obtained)
            {
            GameObject newSlot = GameObject.Instantiate(slotPrefab);
                
            newSlot.transform.SetParent(this.transform, false);

            newSlot.name = "Slot "+numSlots;

            RectTransform recTrans = newSlot.GetComponent<RectTransform>();

            // Gives the offset from the selected slot. With 5 obtained items and position 2, slots
            // 0..4 get -2..2, so x runs from -2*slotOffset to 2*slotOffset.
            int displayPosition = numSlots - position;

            recTrans.anchoredPosition = new Vector2(slotOffset * displayPosition, initSlotY);

            // With maxSlotScale 3 and minSlotScale 1, the middle slot gets 3, its neighbours 2 and
            // every other slot 1.
            float scale = Mathf.Clamp(maxSlotScale - Math.Abs(displayPosition), minSlotScale, maxSlotScale);

            recTrans.localScale = new Vector3(scale, scale, 0f);

            Debug.Log(newSlot.name+" at position: "+recTrans.anchoredPosition.x+","+recTrans.anchoredPosition.y);

            Image slotImage = newSlot.GetComponent<Image>();

            slotImage.sprite = item.sprite;

            inventorySlots.Add(newSlot);

            numSlots++;
            }
        }
    }

    public void DisplayInventory()
    {
        
        // Slots are rebuilt on every open and destroyed on close, so the row picks up items
        // obtained since it was last shown.
        ConstructInventoryUI();

        ShrinkMainCamera();

        active = true;

        panel.enabled = true;
        descriptionText.enabled = true;
        // emptyText shows only until the next OnGUI pass finds at least one obtained item.
        descriptionText.text = emptyText;

        foreach (Transform controlPromptTransform in controlPrompts)
        {
            ShowControllerGlyphs scg = controlPromptTransform.GetComponent<ShowControllerGlyphs>();
            scg.displayed = true;
            scg.image.enabled = false;
            scg.keyText.enabled = false;
            scg.actionText.enabled = false;
            scg.bg.enabled = false;
        }

        if (inventory.inventory.Count > 0)
        {
            selectedItemBorder.GetComponent<Image>().enabled = true;
            for (int i = 0; i < inventorySlots.Count; i++)
            {
                 inventorySlots[i].GetComponent<Image>().enabled = true;
            }
        }

        // CloseInventory(true) later restores Normal; UIManager also keeps forcing NoInput for as
        // long as active is true.
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);
    }

    public void CloseInventory(bool returnControl)
    {
        ExpandMainCamera();

        active = false;

        panel.enabled = false;
        selectedItemBorder.GetComponent<Image>().enabled = false;
        descriptionText.enabled = false;

        foreach (Transform controlPromptTransform in controlPrompts)
        {
            ShowControllerGlyphs scg = controlPromptTransform.GetComponent<ShowControllerGlyphs>();
            scg.displayed = false;
        }

        // Destroying and clearing the slots lets the next DisplayInventory start from an empty
        // list.
        for (int i = 0; i < inventorySlots.Count; i++)
        {
            Destroy(inventorySlots[i]);
        }
        inventorySlots.Clear();

        // With returnControl false, the player state is left as the caller set it.
        if (returnControl)
        {
            GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        }
    }

    public void StartLerp(int direction)
    {
        lerpDirection = direction;
        currentLerpTime = 0;
        lerping = true;
    }

    public void LerpInventorySlots()
    {
        //determine where the slots are on screen and where they're supposed to go
        currentLerpTime+=Time.deltaTime;

        // Capping the elapsed time makes percent reach exactly 1, so EndLerp fires on that frame
        // and no later.
        if(currentLerpTime > lerpTime)
        {
            currentLerpTime = lerpTime;
        }

        float percent = currentLerpTime/lerpTime;

        //smoothing formula from ken perlin
        percent = percent*percent*percent*(percent*(6f*percent-15f)+10);

        // The smoothed percent maps 0 to 0, 0.5 to 0.5 and 1 to 1, with zero speed at both ends,
        // so slots ease in and out.
        for(int i = 0; i < inventorySlots.Count; i++)
        {
            GameObject slot = inventorySlots[i];
            RectTransform slotTransform = slot.GetComponent<RectTransform>();

            int displayPosition = i - currentlySelectedSlot;
            // Take SelectNextInventoryItem (direction -1): a slot now at display 0 started at
            // display 1. Every slot slides one slotOffset left and rescales to match.
            int startDisplayPosition = displayPosition - lerpDirection;

            Vector3 start = new Vector3(slotOffset*startDisplayPosition, initSlotY, 0);
            Vector3 end = new Vector3(slotOffset*displayPosition, initSlotY, 0);

            float startScale = Mathf.Clamp(maxSlotScale - Math.Abs(startDisplayPosition), minSlotScale, maxSlotScale);
            float endScale = Mathf.Clamp(maxSlotScale - Math.Abs(displayPosition), minSlotScale, maxSlotScale);

            Vector3 startVector = new Vector3(startScale, startScale, 1f);
            Vector3 endVector = new Vector3(endScale, endScale, 1f);


            Debug.Log(slot.name+" startPos = "+start+" endPos = "+end);

            slotTransform.anchoredPosition = Vector3.Lerp(start, end, percent);

            slotTransform.localScale = Vector3.Lerp(startVector, endVector, percent);

            Debug.Log(slot.name+" lerping to position: "+slotTransform.anchoredPosition);
        }

        if(percent >= 1)
        {
            EndLerp();
        }
    }

    public void EndLerp()
    {
        lerping = false;
    }

    public void SelectNextInventoryItem()
    {
        // The selection stops at either end and never wraps; a press at the edge starts no slide.
        if (currentlySelectedSlot < numSlots - 1)
        {
            currentlySelectedSlot++;

            StartLerp(-1);
        }
    }

    public void SelectPreviousInventoryItem()
    {
        if (currentlySelectedSlot > 0)
        {
            currentlySelectedSlot--;

            StartLerp(1);
        }
    }

    /// <summary>
    /// Shrinks the camera image to a small corner view while the inventory is open;
    /// ExpandMainCamera restores the full size.
    /// </summary>
    public void ShrinkMainCamera()
    {
        //position: -120,60
        screenshotRect.anchoredPosition = new Vector2(-120f, 60f);
        //sizedelta: 142, 80
        screenshotRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 142);
        screenshotRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 80);
    }

    public void ExpandMainCamera()
    {
        //position: 0,0
        screenshotRect.anchoredPosition = new Vector2(0f, 0f);
        //sizedelta: 426, 240
        screenshotRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 426);
        screenshotRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 240);
    }

    public void LoadStrings()
    {
        emptyText = GameController.gc.strings.GetString(emptyTextID);
    }
}

/*
 * A mine cart that moves between two fixed points once it has been oiled. Interacting while it is
 * unoiled shows a toast and opens the inventory with this cart as the receiver, and handing it the
 * oil can sets the oiled flag. After that, each interaction starts a timed move that FixedUpdate
 * carries out, and arrival toggles the boards' blocked flag. busy keeps a second move from
 * starting midway, and loading snaps the cart to the saved end.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineCart : MonoBehaviour, IInteractable, IManagedStrings, IReceiveInventoryItem, ISaveLoad
{
    /// <summary>
    /// Names the end the cart rests at. While the cart is moving, it still names the starting end
    /// until arrival.
    /// </summary>
    public bool inFirstPosition;
    public bool hasBeenOiled;
    public string displayName;
    public string displayNameID;
    public string unOiledText;
    public string unOiledTextID;
    public string oilingText;
    public string oilingTextID;
    public string wrongItemText;
    public string wrongItemTextID;
    public Toast toast;

    [SerializeField] Transform firstTransform;
    [SerializeField] Transform secondTransform;
    [SerializeField] float transitionTime;
    [SerializeField] float timeStartedTransitioning;
    public bool isLerping;
    public bool busy;
    public WoodenBoards boards;
    public AudioSource audioSource;

    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        GameController.gc.strings.RegisterManageStringObject(this);
		toast = GetComponent<Toast>();
        audioSource = GetComponent<AudioSource>();
        isLerping = false;
        busy = false;
    }

    void FixedUpdate()
    {
        if (isLerping)
        {
            if (inFirstPosition)
            {
                float timeSinceStarted = Time.time - timeStartedTransitioning;
                // The fraction of transitionTime elapsed since MoveCart. For example,
                // transitionTime 4 with 1 s elapsed gives 0.25, a quarter of the way. Vector3.Lerp
                // clamps values past 1, so the last step lands exactly on the target.
                float percentageComplete = timeSinceStarted / transitionTime;

                transform.position = Vector3.Lerp(firstTransform.position, secondTransform.position, percentageComplete);

                // Arriving at the second point unblocks the boards, and returning to the first
                // blocks them again.
                if (percentageComplete >= 1.0f)
                {
                    inFirstPosition = false;
                    busy = false;
                    isLerping = false;
                    boards.isBlocked = false;
                }
            }
            else
            {
                float timeSinceStarted = Time.time - timeStartedTransitioning;
                float percentageComplete = timeSinceStarted / transitionTime;

                transform.position = Vector3.Lerp(secondTransform.position, firstTransform.position, percentageComplete);

                if (percentageComplete >= 1.0f)
                {
                    inFirstPosition = true;
                    busy = false;
                    isLerping = false;
                    boards.isBlocked = true;
                }
            }
        }
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        // While the cart is busy, interaction is ignored entirely.
        if (!busy && hasBeenOiled)
        {
            MoveCart();
        }
        else if (!busy && !hasBeenOiled)
        {
            toast.SetText(unOiledText);
			toast.CreateToastUI(UIToast.ToastPosition.Inventory);
            GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);
        }
    }

    public void ReceiveInventoryItem(InventoryItem item)
	{
        // Only an item named exactly "oilcan" is accepted and removed from the inventory. Any
        // other item stays there and gets the wrong-item toast.
        if (item.name == "oilcan")
        {
            toast.SetText(oilingText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
            hasBeenOiled = true;                                            
            GameController.gc.pc.inventory.RemoveFromInventory(item);      //inventory item is removed
        }
        else
        {
            toast.SetText(wrongItemText);
            toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
    }


    public void MoveCart()
    {
        isLerping = true;
        busy = true;
        // FixedUpdate measures progress from this timestamp, so it must be set together with
        // isLerping.
        timeStartedTransitioning = Time.time;

        audioSource.Play();
    }

    public bool IsBusy()
    {
        return busy;
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        unOiledText = GameController.gc.strings.GetString(unOiledTextID);
        oilingText = GameController.gc.strings.GetString(oilingTextID);
        wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
    }

    public void OnSave(string file)
    {
        ES2.Save(hasBeenOiled, file + "?tag=" + "CartHasBeenOiled");
        Debug.Log("Saved: cartHasBeenOiled: " + hasBeenOiled);

        ES2.Save(inFirstPosition, file + "?tag=" + "CartInFirstPosition");
        Debug.Log("Saved: CartInFirstPosition: " + inFirstPosition);
    }

    public void OnLoad(string file)
    {
        hasBeenOiled = ES2.Load<bool>(file + "?tag=" + "CartHasBeenOiled");
        Debug.Log("Loaded: CartHasBeenOiled: " + hasBeenOiled);

        inFirstPosition = ES2.Load<bool>(file + "?tag=" + "CartInFirstPosition");
        Debug.Log("Loaded: CartInFirstPosition: " + inFirstPosition);

        // Loading places the cart at an end without animating it and leaves the boards' blocked
        // flag as it is.
        if (inFirstPosition)
        {
            transform.position = firstTransform.position;
        }
        else
        {
            transform.position = secondTransform.position;
        }
    }
}

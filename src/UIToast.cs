using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message box spawned by Toast. It parents itself under the "UI Canvas", shows its text and
/// joins UIManager.openToasts, which keeps player input held until the toast is dismissed with
/// Interact.
/// </summary>
public class UIToast : MonoBehaviour
{
    public enum ToastPosition { Default, Inventory };

    [SerializeField] private GameObject canvas;
    [SerializeField] private Text toastText;
    [SerializeField] private RectTransform rect;
    public ToastPosition position;

    private UIManager ui;
    private bool constructed;
    private bool dismissed;
    private int constructedFrame;

    // Default sits low in the middle of the screen; Inventory sits near the top, clear of the
    // inventory slots and description shown while the inventory is open.
    private static readonly Vector2 defaultPosition = new Vector2(0f, -80f);
    private static readonly Vector2 inventoryPosition = new Vector2(0f, 95f);

    /// <summary>
    /// Must be called once after instantiation. Uses the Text already under this object, or makes
    /// one.
    /// </summary>
    public void ConstructUIToast(string text, ToastPosition toastPosition) {
        canvas = GameObject.Find("UI Canvas");
        if (canvas != null) {
            transform.SetParent(canvas.transform, false);
        }

        if (toastText == null) {
            toastText = GetComponentInChildren<Text>();
        }
        if (toastText == null) {
            GameObject textObject = new GameObject("Toast Text", typeof(RectTransform));
            textObject.transform.SetParent(transform, false);
            toastText = textObject.AddComponent<Text>();
        }
        toastText.text = text;
        toastText.enabled = true;

        position = toastPosition;
        rect = toastText.GetComponent<RectTransform>();
        if (rect != null) {
            rect.anchoredPosition = toastPosition == ToastPosition.Inventory ? inventoryPosition : defaultPosition;
        }

        ui = FindObjectOfType<UIManager>();
        if (ui != null && ui.openToasts != null && !ui.openToasts.Contains(this)) {
            ui.openToasts.Add(this);
        }

        // The press that opened the toast must not also close it.
        constructedFrame = Time.frameCount;
        constructed = true;
        dismissed = false;
    }

    void Update() {
        if (!constructed || dismissed || Time.frameCount == constructedFrame) {
            return;
        }

        if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("Interact")) {
            DismissToast();
        }
    }

    /// <summary>
    /// Leaves the open list at once; control is given back in LateUpdate, after every Update of
    /// this frame, so the same Interact press cannot start a new interaction.
    /// </summary>
    public void DismissToast() {
        dismissed = true;
        if (ui != null && ui.openToasts != null) {
            ui.openToasts.Remove(this);
        }
    }

    void LateUpdate() {
        if (!dismissed) {
            return;
        }

        if (!InputHeldElsewhere()) {
            GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
        }
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame; this stops a second pass meanwhile.
        constructed = false;
        dismissed = false;
    }

    private void OnDestroy() {
        if (ui != null && ui.openToasts != null) {
            ui.openToasts.Remove(this);
        }
    }

    /// <summary>
    /// Only a NoInput hold is lifted, and only when no other toast, the inventory, the map, a note,
    /// the padlock or a tutorial prompt still needs it. Any other state (Paused, a cutscene) was
    /// set by someone else and is left alone.
    /// </summary>
    private bool InputHeldElsewhere() {
        if (GameController.gc == null || GameController.gc.pc == null || GameController.gc.pc.state == null) {
            return true;
        }
        if (GameController.gc.pc.state.GetCurrentState() != PlayerStateManager.PlayerState.NoInput) {
            return true;
        }

        if (ui != null) {
            if (ui.openToasts != null && ui.openToasts.Count > 0) {
                return true;
            }
            if (ui.inventory != null && ui.inventory.active) {
                return true;
            }
            if (ui.map != null && ui.map.active) {
                return true;
            }
        }

        if (FindObjectOfType<UINote>() != null || FindObjectOfType<UIPadlock>() != null || FindObjectOfType<UITutorialPrompt>() != null) {
            return true;
        }
        return false;
    }
}

/*
 * A battery pickup for the flashlight. Interacting gives the flashlight its batteries, shows a
 * toast, unlocks a Steam achievement when Steam is running, and tweens the object into the player
 * before hiding it. pickedUp is saved and, on load, restores the same end state without the
 * animation.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

public class FlashlightBatteries : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public string displayName;
    public string pickupText;
    public string displayNameID, pickupTextID;
    public Flashlight flashlight;
    public Toast toast;
    public bool pickedUp;

    private void Awake()
    {
        // The Toast is fetched in Awake so it is ready before any Start runs.
        toast = GetComponent<Toast>();
    }

    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
        GameController.gc.save.RegisterSaveObject(this);
        // This takes the first Flashlight found in the scene, and OnLoad relies on it as well.
        flashlight = FindObjectOfType<Flashlight>();
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract() {

        if (!flashlight.hasBatteries) {
            flashlight.hasBatteries = true;
        }

        toast.SetText(pickupText);
        toast.CreateToastUI(UIToast.ToastPosition.Default);

        // pickedUp and the disabled collider are the state that OnSave stores and OnLoad rebuilds.
        pickedUp = true;
        GetComponent<Collider>().enabled = false;
        // The object flies to where the player stands at this moment, over 0.3 s, starting slowly
        // and then speeding up (InCubic). When the tween ends, TurnOffRenderer hides it, and the
        // GameObject itself stays active.
        transform.DOMove(GameController.gc.pc.transform.position, 0.3f).SetEase(Ease.InCubic).OnComplete(TurnOffRenderer);

        if (SteamManager.Initialized) {
            GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_FLASHLIGHT);
        }
    }

    public void TurnOffRenderer() {
        // GetComponentsInChildren also returns this object's own MeshRenderer, so the whole model
        // is hidden.
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers) {
            meshRenderer.enabled = false;
        }
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        pickupText = GameController.gc.strings.GetString(pickupTextID);
    }

    public void OnSave(string file)
    {
        ES2.Save(pickedUp, file + "?tag=flashlight_batteries_pickedUp");
        Debug.Log("Saving: flashlight_batteries_pickedUp" + pickedUp);
    }

    public void OnLoad(string file)
    {
        pickedUp = ES2.Load<bool>(file + "?tag=flashlight_batteries_pickedUp");
        Debug.Log("Loading: flashlight_batteries_pickedUp" + pickedUp);
        // When false is loaded, nothing is reset: the renderers and collider keep their current
        // state.
        if (pickedUp) {
            flashlight.hasBatteries = true;

            MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer meshRenderer in meshRenderers) {
                meshRenderer.enabled = false;
            }
            GetComponent<Collider>().enabled = false;
        }
    }
}

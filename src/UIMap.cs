/*
 * Shows the map image as an overlay. The Map button toggles it once the map is obtained, and
 * Interact or Back also close it. While the map is open it takes player input and zooms by scaling
 * the image with the Map Zoom axis. The obtained flag is saved and loaded under the mapObtained
 * tag.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired.Demos;
using Rewired;

public class UIMap : MonoBehaviour, ISaveLoad {

    private UIManager ui;

    public bool active;
    public bool obtained;
	private Image image;
    public Transform[] controlPrompts;

    public float zSensitivity;
    public float xSensitivity;
    public float ySensitivity;

	void Start()
	{
        GameController.gc.save.RegisterSaveObject(this);
        ui = FindObjectOfType<UIManager>();

		image = GetComponent<Image> ();
        active = false;
        image.enabled = false;

        foreach (Transform controlPromptTransform in controlPrompts)
        {
            ShowControllerGlyphs scg = controlPromptTransform.GetComponent<ShowControllerGlyphs>();
            scg.displayed = false;
            scg.image.enabled = false;
            scg.keyText.enabled = false;
            scg.actionText.enabled = false;
            scg.bg.enabled = false;
        }
	}

    void Update()
    {
        if(ReInput.players.GetPlayer(0).GetButtonDown("Map"))
        {
            // Until the map is obtained, the Map button is ignored.
            if(obtained)
            {
                if(active)
                {
                    CloseMap();
                }
                else
                {
                    DisplayMap();
                }
            }   
        }

        if (active)
        {
            if(ReInput.players.GetPlayer(0).GetButtonDown("Interact") || ReInput.players.GetPlayer(0).GetButtonDown("Back"))
            {
                CloseMap();
            }
            float zoomDelta = ReInput.players.GetPlayer(0).GetAxis("Map Zoom")*zSensitivity;

            // A positive zoom axis shrinks the image, and the scale stays between 1 and 3. For
            // example, 1.2 minus a zoomDelta of 0.5 clamps to 1.
            float x = Mathf.Clamp(image.rectTransform.localScale.x-zoomDelta, 1f, 3f);
            float y = Mathf.Clamp(image.rectTransform.localScale.y-zoomDelta, 1f, 3f);

            image.rectTransform.localScale = new Vector3(x,y,image.rectTransform.localScale.z);
        }
    }

    public void DisplayMap()
    {
        active = true;
        image.enabled = true;

        // Input returns to Normal only through CloseMap.
        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);

        foreach (Transform controlPromptTransform in controlPrompts)
        {
            ShowControllerGlyphs scg = controlPromptTransform.GetComponent<ShowControllerGlyphs>();
            scg.displayed = true;
            scg.image.enabled = false;
            scg.keyText.enabled = false;
            scg.actionText.enabled = false;
            scg.bg.enabled = false;
        }
	}

    public void CloseMap()
    {
        active = false;
        image.enabled = false;

        foreach (Transform controlPromptTransform in controlPrompts)
        {
            ShowControllerGlyphs scg = controlPromptTransform.GetComponent<ShowControllerGlyphs>();
            scg.displayed = false;
        }

        GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
    }

    public void OnSave(string file)
    {
        // ?tag= stores the flag as a tagged entry in the given save file, and OnLoad reads back
        // the same tag.
        ES2.Save(obtained, file+"?tag=mapObtained");
        Debug.Log("Saved: mapObtained: "+obtained);
    }

    public void OnLoad(string file)
    {
        obtained = ES2.Load<bool>(file+"?tag=mapObtained");
        Debug.Log("Loaded: mapObtained: "+obtained);
    }

}

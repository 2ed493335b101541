/*
 * A lamp the player switches on and off by interacting, with its on state saved under the
 * GameObject name. Turning it off always works. When requiresGenerator is set, turning it on needs
 * the linked generator to be active, and otherwise the description toast appears instead. The
 * light and lampshade shader follow active on interaction and on load, while Start only sets the
 * light.
 */
using UnityEngine;

public class TableLamp : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
    public string displayName;
    public string displayNameID;
    public string descriptionText;
    public string descriptionTextID;
    public bool active;
    public bool requiresGenerator;
    public Generator generator;
    public Light light;
    public AudioSource audio;
    public Toast toast;

    public ToggleLampshadeShader lampShade;

    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
        GameController.gc.save.RegisterSaveObject(this);
        toast = GetComponent<Toast>();
        light = GetComponentInChildren<Light>();
        audio = GetComponent<AudioSource>();
        lampShade = GetComponentInChildren<ToggleLampshadeShader>();

        if (active)
        {
            light.enabled = true;
        }
        else
        {
            light.enabled = false;
        }
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void OnInteract()
    {
        // The sound plays on every interaction, including a failed attempt to switch on without
        // power.
        audio.Play();
        if (active)
        {
            active = false;
            light.enabled = false;
            // Switching off calls SetLitShader and switching on calls SetUnlitShader, and OnLoad
            // uses the same pairing.
            lampShade.SetLitShader();
        }
        else if (requiresGenerator)
        {
            if (generator.active)
            {
                active = true;
                light.enabled = true;
                lampShade.SetUnlitShader();
            }
            else
            {
                toast.SetText(descriptionText);
                toast.CreateToastUI(UIToast.ToastPosition.Default);
            }
        }
        else
        {
            active = true;
            light.enabled = true;
            lampShade.SetUnlitShader();
        }
    }

    public void LoadStrings()
    {
        displayName = GameController.gc.strings.GetString(displayNameID);
        descriptionText = GameController.gc.strings.GetString(descriptionTextID);
    }

    public void OnSave(string file)
    {
        // The tag includes the GameObject name, so lamps need distinct names to keep separate
        // values.
        ES2.Save(active, file + "?tag=" + gameObject.name + "_active");
        Debug.Log("Saved: " + gameObject.name + "+active= " + active);
    }

    public void OnLoad(string file)
    {
        active = ES2.Load<bool>(file + "?tag=" + gameObject.name + "_active");
        Debug.Log("Loaded: " + gameObject.name + "_active= " + active);

        if (active)
        {
            light.enabled = true;
            lampShade.SetUnlitShader();
        }
        else
        {
            light.enabled = false;
            lampShade.SetLitShader();
        }
    }
}

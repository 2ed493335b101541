/*
 * Switches an array of Light components on and off on interaction, playing the AudioSource on
 * every use. When requiresGenerator is set, turning on needs the linked Generator to be active.
 * Otherwise a toast shows descriptionText. The on/off flag is saved and loaded under a tag built
 * from switchID. Start and OnLoad both apply that flag to the lights, so the scene matches the
 * flag.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour, IInteractable, IManagedStrings,
                           ISaveLoad {
  public bool active;
  public bool requiresGenerator;
  public string switchID;

  public string displayName;
  public string descriptionText;

  public string displayNameID;
  public string descriptionTextID;

  public Light[] lights;
  public Generator generator;
  public Toast toast;
  public AudioSource audio;

  void Start() {
    GameController.gc.save.RegisterSaveObject(this);
    GameController.gc.strings.RegisterManageStringObject(this);
    toast = GetComponent<Toast>();
    audio = GetComponent<AudioSource>();

    if (active) {
      TurnOnLights();
    } else {
      TurnOffLights();
    }
  }

  // Update is called once per frame
  void Update() {}

  public string GetDisplayName() {
    return displayName;
  }

  public void OnInteract() {
    audio.Play();

    // Turning off never consults the generator.
    if (active) {
      TurnOffLights();
    } else {
      if (requiresGenerator) {
        if (generator.active) {
          TurnOnLights();
        } else {
          toast.SetText(descriptionText);
          toast.CreateToastUI(UIToast.ToastPosition.Default);
        }
      } else {
        TurnOnLights();
      }
    }
  }

  public void TurnOffLights() {
    foreach (Light light in lights) {
      light.enabled = false;
      // Each light with a ToggleLightShader also gets SetLitShader. TurnOnLights makes no shader
      // call.
      ToggleLightShader lightShader = light.GetComponent<ToggleLightShader>();
      if (lightShader != null) {
        lightShader.SetLitShader();
      }
    }
    active = false;
  }

  public void TurnOnLights() {
    foreach (Light light in lights) {
      light.enabled = true;
    }
    active = true;
  }

  public void LoadStrings() {
    displayName = GameController.gc.strings.GetString(displayNameID);
    descriptionText = GameController.gc.strings.GetString(descriptionTextID);
  }

  public void OnSave(string file) {
    // For example, switchID "hall" gives file + "?tag=hall_active". Switches that share a switchID
    // share one saved value.
    ES2.Save(active, file + "?tag=" + switchID + "_active");
    Debug.Log("Saving:" + switchID + "_active: " + active);
  }

  public void OnLoad(string file) {
    active = ES2.Load<bool>(file + "?tag=" + switchID + "_active");
    Debug.Log("Loading:" + switchID + "_active: " + active);

    // The loaded flag is applied directly, without the generator check that OnInteract makes.
    if (active) {
      TurnOnLights();
    } else {
      TurnOffLights();
    }
  }
}

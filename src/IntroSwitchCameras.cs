using UnityEngine;

/// <summary>
/// Hands view from the intro camera to the player camera when this object starts.
/// </summary>
public class IntroSwitchCameras : MonoBehaviour
{
    public Camera introCamera;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Switching Cameras");
        introCamera.enabled = false;
        GameController.gc.pc.playerCamera.enabled = true;
    }

}

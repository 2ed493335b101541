using UnityEngine;

/// <summary>
/// Starts ambient audio when this object starts.
/// </summary>
public class IntroStartAmbientAudio : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.ambientAudio.StartAmbientAudio();
    }
}

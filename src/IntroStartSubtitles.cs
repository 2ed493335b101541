using UnityEngine;

/// <summary>
/// Starts the intro subtitles held by the dialogue controller on start.
/// </summary>
public class IntroStartSubtitles : MonoBehaviour
{
    public TextAsset subtitles;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.intro_subtitles);
    }
}

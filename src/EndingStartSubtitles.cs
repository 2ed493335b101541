/*
 * Shows the dialogue controller's ending voiceover subtitles when this object starts.
 */
using UnityEngine;

public class EndingStartSubtitles : MonoBehaviour
{
    public TextAsset subtitles;

    void Start()
    {
        GameController.gc.dialogue.DisplaySubtitles(GameController.gc.dialogue.vo_ending_subtitles);
    }
}

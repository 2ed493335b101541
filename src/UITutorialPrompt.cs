using UnityEngine;
using UnityEngine.UI;
using Rewired.Demos;

/// <summary>
/// A tutorial message spawned by the TutorialPrompt scripts: the text on the "UI Canvas" next to
/// the control prompt (key or glyph) of the action it teaches. The spawning script destroys it.
/// </summary>
public class UITutorialPrompt : MonoBehaviour
{
    [SerializeField] private GameObject canvas;
    [SerializeField] private ShowControllerGlyphs controlPrompt;
    public string action;

    /// <summary>
    /// Must be called once after instantiation. Uses the ShowControllerGlyphs already under this
    /// object, or builds one with its image, key background, key text and action text.
    /// </summary>
    public void ConstructTutorialPrompt(string text, string action) {
        this.action = action;

        canvas = GameObject.Find("UI Canvas");
        if (canvas != null) {
            transform.SetParent(canvas.transform, false);
        }

        if (controlPrompt == null) {
            controlPrompt = GetComponentInChildren<ShowControllerGlyphs>();
        }
        if (controlPrompt == null) {
            controlPrompt = BuildControlPrompt();
        }

        controlPrompt.showGlyphHelpForAction = action;
        controlPrompt.actionText.text = text;
        // From here ShowControllerGlyphs keeps the key or glyph in step with the last used
        // controller.
        controlPrompt.displayed = true;
    }

    private ShowControllerGlyphs BuildControlPrompt() {
        GameObject promptObject = new GameObject("Control Prompt", typeof(RectTransform));
        promptObject.transform.SetParent(transform, false);
        promptObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -60f);

        // The parts are made first so the prompt never updates without them.
        Image glyph = AddPart<Image>(promptObject.transform, "Glyph", new Vector2(-60f, 0f));
        Image keyBackground = AddPart<Image>(promptObject.transform, "Key Background", new Vector2(-60f, 0f));
        Text keyText = AddPart<Text>(promptObject.transform, "Key Text", new Vector2(-60f, 0f));
        Text actionText = AddPart<Text>(promptObject.transform, "Action Text", new Vector2(20f, 0f));

        glyph.enabled = false;
        keyBackground.enabled = false;
        keyText.enabled = false;

        ShowControllerGlyphs scg = promptObject.AddComponent<ShowControllerGlyphs>();
        scg.image = glyph;
        scg.bg = keyBackground;
        scg.keyText = keyText;
        scg.actionText = actionText;
        scg.displayed = false;
        return scg;
    }

    private static T AddPart<T>(Transform parent, string name, Vector2 anchoredPosition) where T : Component {
        GameObject part = new GameObject(name, typeof(RectTransform));
        part.transform.SetParent(parent, false);
        part.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
        return part.AddComponent<T>();
    }
}

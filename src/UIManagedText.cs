/*
 * Registers with the string manager at Start; LoadStrings looks up textStringID and writes the
 * result into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManagedText : MonoBehaviour, IManagedStrings {

    public string textString;
    public string textStringID;

    public Text text;

	// Use this for initialization
	void Start () {

        GameController.gc.strings.RegisterManageStringObject(this);

        text = GetComponent<Text>();
	}

    public void LoadStrings()
    {
        textString = GameController.gc.strings.GetString(textStringID);

        text.text = textString;
    }
}

using UnityEngine;

//This class holds all of the information about a note page
public class NotePage : MonoBehaviour, IManagedStrings
{
    [SerializeField]
    public string text;
    [SerializeField]
    public string textID;

    /// <summary>
    /// 1-based position of this page, which Note uses to order its pages.
    /// </summary>
    public int pageNum;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
    }

    public void LoadStrings() {
        // Replaces text with the managed string for textID.
        text = GameController.gc.strings.GetString(textID);
    }
}

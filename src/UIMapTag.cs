/*
 * Places a localized text label over the open map at this object's world position, using the map
 * camera's view. It hides the label when the map is closed or the camera's orthographic size falls
 * outside its thresholds. LoadStrings fills the label from mapStringID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapTag : MonoBehaviour, IManagedStrings {

    public bool active;

    public string mapString;
    public string mapStringID;

    public Text text;
    public UIMap map;
    public Camera mapCamera;
    public RectTransform mapRect;
    public RectTransform textRect;

    public float minVisibleThreshold;
    public float maxVisibleThreshold;

    void Start()
    {
        GameController.gc.strings.RegisterManageStringObject(this);
        map = FindObjectOfType<UIMap>();
        mapCamera = GameObject.Find("Map Camera").GetComponent<Camera>();
        mapRect = GameObject.Find("Map").GetComponent<RectTransform>();
        textRect = text.GetComponent<RectTransform>();
    }

    void OnGUI()
    {
        if(map.active && mapCamera.orthographicSize >= minVisibleThreshold && mapCamera.orthographicSize <= maxVisibleThreshold)
        {
            text.enabled = true;

            Vector2 pos = mapCamera.WorldToViewportPoint(transform.position);

            // Multiplying by the map's size and subtracting size times pivot gives a position
            // measured from the map's pivot. Viewport x 0.25 on a 400-wide map with pivot 0.5
            // gives -100.
            pos.x*=mapRect.sizeDelta.x;
            pos.y*=mapRect.sizeDelta.y;

            pos.x-=mapRect.sizeDelta.x*mapRect.pivot.x;
            pos.y-=mapRect.sizeDelta.y*mapRect.pivot.y;

            textRect.anchoredPosition = pos;
        }
        else
        {
            text.enabled = false;
        }
    }

    public void LoadStrings()
    {
        // The label text is set even while the label is hidden, so it is ready the next time the
        // map opens.
        mapString = GameController.gc.strings.GetString(mapStringID);
        text.text = mapString;
    }
}

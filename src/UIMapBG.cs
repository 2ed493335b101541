/*
 * Pins a marker image over the open map at this object's world position, as seen by the map
 * camera. It hides the marker when the map is closed or the camera's orthographic size falls
 * outside the two thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapBG : MonoBehaviour {

    public bool active;
    public Image image;
    public UIMap map;
    public Camera mapCamera;
    public RectTransform mapRect;
    public RectTransform imageRect;

    public float minVisibleThreshold;
    public float maxVisibleThreshold;

    void Start()
    {
        map = FindObjectOfType<UIMap>();
        mapCamera = GameObject.Find("Map Camera").GetComponent<Camera>();
        mapRect = GameObject.Find("Map").GetComponent<RectTransform>();
        imageRect = image.GetComponent<RectTransform>();
    }

    void OnGUI()
    {
        if(map.active && mapCamera.orthographicSize >= minVisibleThreshold && mapCamera.orthographicSize <= maxVisibleThreshold)
        {
            image.enabled = true;

            Vector2 pos = mapCamera.WorldToViewportPoint(transform.position);

            // The 0..1 viewport point is scaled by the map's size, then shifted by size times
            // pivot. Viewport (0.5, 0.5) on a 400 by 300 map with a centred pivot gives (0, 0).
            pos.x*=mapRect.sizeDelta.x;
            pos.y*=mapRect.sizeDelta.y;

            pos.x-=mapRect.sizeDelta.x*mapRect.pivot.x;
            pos.y-=mapRect.sizeDelta.y*mapRect.pivot.y;

            imageRect.anchoredPosition = pos;
        }
        else
        {
            image.enabled = false;
        }
    }
}

/*
 * Lets player 0 zoom and pan an orthographic map camera, but only while the UIMap it finds in
 * Start reports itself active; zoom is kept between 170 and 190, x between 75 and 375, and z
 * between 50 and 450.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour
{
    public UIMap map;
    public float zSensitivity, xSensitivity, ySensitivity;
    public Camera thisCamera;

    // Start is called before the first frame update
    void Start()
    {
        map = FindObjectOfType<UIMap>();
        thisCamera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (map.active)
        {
            //zoooommmmmmm
            float zoomDelta = Rewired.ReInput.players.GetPlayer(0).GetAxis("Map Zoom") * zSensitivity;
            thisCamera.orthographicSize += zoomDelta;
            // The clamp runs after the delta is added, so a size of 185 with a delta of 10 stops
            // at 190.
            thisCamera.orthographicSize = Mathf.Clamp(thisCamera.orthographicSize, 170f, 190f);

            //move around
            float panX = Rewired.ReInput.players.GetPlayer(0).GetAxis("Move Horizontal") * xSensitivity;
            float panZ = Rewired.ReInput.players.GetPlayer(0).GetAxis("Move Vertical") * ySensitivity;
            // The vertical axis pans along world z, and y is kept unchanged.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x + panX, 75, 375), transform.position.y, Mathf.Clamp(transform.position.z + panZ, 50, 450));
        }
    }
}

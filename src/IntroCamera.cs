/*
 * Slides the camera in a straight line from cameraStart to cameraEnd over transitionTime seconds
 * after MoveCamera is called. busy stays true until the end is reached, and callers poll it
 * through IsBusy.
 */
using UnityEngine;

public class IntroCamera : MonoBehaviour
{
    public Transform cameraStart;
    public Transform cameraEnd;
    public float transitionTime;
    public float timeStartedTransitioning;
    public bool isLerping;
    public bool busy;

    public new Camera camera;

    void Start()
    {
        camera = GetComponent<Camera>();
        isLerping = false;
        busy = false;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        if (isLerping) {
            float timeSinceStarted = Time.time - timeStartedTransitioning;
            // The fraction is measured from the start time, so each step is independent of the
            // previous frames. For example, with transitionTime 4, the camera is halfway 2 s in.
            float percentageComplete = timeSinceStarted / transitionTime;

            transform.position = Vector3.Lerp(cameraStart.position, cameraEnd.position, percentageComplete);

            // Vector3.Lerp clamps the fraction, so the camera stays at cameraEnd on the step that
            // passes 1.
            if (percentageComplete >= 1f) {
                busy = false;
                isLerping = false;
            }
        }
    }

    public void MoveCamera() {
        isLerping = true;
        busy = true;
        timeStartedTransitioning = Time.time;
    }

    public bool IsBusy() {
        return busy;
    }
}

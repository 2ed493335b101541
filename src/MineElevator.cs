/*
 * An elevator that moves between a top and a bottom point when StartElevator is called, and saves
 * which end it is at. Progress builds up in FixedUpdate only while the player is in the normal
 * state, so a move pauses rather than jumping ahead when the player is doing something else.
 * Loading snaps the elevator to the saved end.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineElevator : MonoBehaviour, ISaveLoad
{
    public bool inTopPosition;
    [SerializeField] Transform topTransform;
    [SerializeField] Transform bottomTransform;
    [SerializeField] float transitionTime;
    [SerializeField] float timeStartedTransitioning;
    [SerializeField] float timeSinceStarting;
    public bool isLerping;
    public bool busy;

    public bool active;
    public Generator generator;

    public AudioSource audioSource;
    public AudioClip activatedClip;
    public AudioClip noPowerClip;

    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);

        audioSource = GetComponent<AudioSource>();
        isLerping = false;
        busy = false;
        active = true;
    }

    /// <summary>
    /// Copies generator.active into active every frame, so the true set in Start is overwritten on
    /// the first Update.
    /// </summary>
    void Update()
    {
        if (generator.active)
        {
            active = true;
        }
        else
        {
            active = false;
        }
    }

    void FixedUpdate()
    {
        if (isLerping && GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal)
        {
            if (inTopPosition)
            {
                // Adds per-step time instead of measuring from a start time, which is what lets a
                // move pause. For example, transitionTime 5 with 2.5 s accumulated gives 0.5,
                // halfway down.
                timeSinceStarting += Time.deltaTime;
                float percentageComplete = timeSinceStarting / transitionTime;

                transform.position = Vector3.Lerp(topTransform.position, bottomTransform.position, percentageComplete);

                if (percentageComplete >= 1.0f)
                {
                    inTopPosition = false;
                    busy = false;
                    isLerping = false;
                    // Reset here so the next trip starts from zero.
                    timeSinceStarting = 0.0f;
                }
            }
            else
            {
                timeSinceStarting += Time.deltaTime;
                float percentageComplete = timeSinceStarting / transitionTime;

                transform.position = Vector3.Lerp(bottomTransform.position, topTransform.position, percentageComplete);

                if (percentageComplete >= 1.0f)
                {
                    inTopPosition = true;
                    busy = false;
                    isLerping = false;
                    timeSinceStarting = 0.0f;
                }
            }
        }
    }

    public void StartElevator()
    {
        audioSource.PlayOneShot(activatedClip);
        isLerping = true;
        busy = true;
        timeStartedTransitioning = Time.time;
    }

    public bool IsBusy()
    {
        return busy;
    }

    public void OnSave(string file)
    {
        ES2.Save(inTopPosition, file + "?tag=" + "elevatorInTopPosition");
        Debug.Log("Saved: elevatorInTopPosition: " + inTopPosition);
    }

    public void OnLoad(string file)
    {
        // The saved value names the end the elevator rests at, and the elevator is placed there
        // directly.
        inTopPosition = ES2.Load<bool>(file + "?tag=" + "elevatorInTopPosition");
        Debug.Log("Loaded: elevatorInTopPosition: " + inTopPosition);

        if (inTopPosition)
        {
            transform.position = topTransform.position;
        }
        else
        {
            transform.position = bottomTransform.position;
        }
    }
}

/*
 * A one-time trigger that starts the "staccato" music when the player enters, then destroys its
 * GameObject on the next Update. The triggered flag is saved, so loading a game that already
 * passed it destroys the trigger at once.
 */
using UnityEngine;

public class BarnMusicTrigger : MonoBehaviour, ISaveLoad
{
    public bool hasBeenTriggered;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        // Start clears the flag, so a loaded true value counts only if OnLoad runs after Start.
        hasBeenTriggered = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (hasBeenTriggered)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            hasBeenTriggered = true;
            GameController.gc.music.StartMusic("staccato");
        }
    }

    public void OnSave(string file)
    {
        ES2.Save<bool>(hasBeenTriggered, file + "?tag=BarnMusicTrigger");
        Debug.Log("Saved: Barn Music Trigger: " + hasBeenTriggered);
    }

    public void OnLoad(string file)
    {
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=BarnMusicTrigger");
        Debug.Log("Loaded: Barn Music Trigger: " + hasBeenTriggered);
        if (hasBeenTriggered)
        {
            Destroy(this.gameObject);
        }
    }
}

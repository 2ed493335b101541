/*
 * Plays a bird particle effect when the player enters, but only once farmShedVisited has been set
 * by AndrewJacket or restored from a save. After triggering, it waits until the particle system is
 * no longer alive, then destroys both the effect and itself. Loading a save where it already fired
 * destroys them immediately.
 */
using UnityEngine;

public class BirdParticleTrigger : MonoBehaviour, ISaveLoad
{
    public ParticleSystem particleSystem;
    public bool farmShedVisited;
    public bool hasBeenTriggered;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        hasBeenTriggered = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (hasBeenTriggered)
        {
            if (!particleSystem.IsAlive())
            {
                Destroy(particleSystem.gameObject);
                Destroy(this.gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (farmShedVisited && c.CompareTag("Player"))
        {
            hasBeenTriggered = true;
            particleSystem.Play();
        }
    }

    public void OnSave(string file)
    {
        ES2.Save<bool>(hasBeenTriggered, file + "?tag=BirdParticleTrigger");
        // farmShedVisited is stored here under its own tag because this object holds the flag that
        // the jacket sets.
        ES2.Save<bool>(farmShedVisited, file + "?tag=farmShedVisited");
    }

    public void OnLoad(string file)
    {
        hasBeenTriggered = ES2.Load<bool>(file + "?tag=BirdParticleTrigger");
        farmShedVisited = ES2.Load<bool>(file + "?tag=farmShedVisited");
        Debug.Log("Loaded: Bird Particle Trigger: " + hasBeenTriggered);
        if (hasBeenTriggered)
        {
            Destroy(particleSystem.gameObject);
            Destroy(this.gameObject);
        }
    }
}

/*
 * When the player first walks in, this plays the object's sound, starts every mine light's flicker
 * coroutine with false, marks the generator inactive and stops its audio. The trigger flag is
 * saved and loaded so the shutdown does not run again after a reload.
 */
using UnityEngine;

public class MineGeneratorTrigger : MonoBehaviour, ISaveLoad
{
    public Generator generator;
    public MineElevator elevator;
    public bool triggered;
    public MineLight[] mineLights;
    public AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
      // The save tag is fixed, so only one such trigger can keep its own entry in a save file.
      GameController.gc.save.RegisterSaveObject(this);
      audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider collider)
    {
      if(!triggered && collider.CompareTag("Player"))
      {
        triggered = true;
        GeneratorShutdownSequence();
      }

    }

    public void GeneratorShutdownSequence()
    {
      audioSource.Play();
      foreach (MineLight mineLight in mineLights)
      {
        mineLight.StartFlickerLightCoroutine(false);
      }
      generator.active = false;
      generator.audio.Stop();
    }

    public void OnSave(string file)
    {
      ES2.Save(triggered, file + "?tag=MineGeneratorTrigger");
      Debug.Log("saved MineGeneratorTrigger " + triggered);
    }

    public void OnLoad(string file)
    {
      // Only the flag is restored here; the shutdown actions are not run again on load.
      triggered = ES2.Load<bool>(file + "?tag=MineGeneratorTrigger");
      Debug.Log("loaded MineGeneratorTrigger " + triggered);
    }

}

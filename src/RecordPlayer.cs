/*
 * Record player that stays silent until a linked generator runs. Start pauses its audio, and
 * Update polls the generator until it becomes active, then marks the player powered and resumes
 * playback. Once powered, each interaction switches between pausing and resuming. Both flags are
 * saved under tags keyed by recordPlayerID.
 */
using UnityEngine;

public class RecordPlayer : MonoBehaviour, IInteractable, IManagedStrings, ISaveLoad
{
  public bool active;
  public bool powered;
  public string displayName;

  // Localization IDs
  public string displayNameID;

  public AudioSource audioSource;

  public Generator generator;
  public string recordPlayerID;

    // Start is called before the first frame update
    void Start()
    {
      GameController.gc.save.RegisterSaveObject(this);
      GameController.gc.strings.RegisterManageStringObject(this);
      audioSource = GetComponent<AudioSource>();
      audioSource.Pause();
      active = false;
    }

    // Update is called once per frame
    void Update()
    {
      // Nothing in this component sets powered back to false except loading, so once powered up
      // the generator is no longer polled.
      if(powered == false)
      {
        if(generator.active == true)
        {
          powered = true;
          active = true;
          audioSource.UnPause();
        }
      }
    }

    public string GetDisplayName()
    {
      return displayName;
    }

    public void OnInteract()
    {
      if(powered == true)
      {
        if(active == true)
        {
          audioSource.Pause();
          active = false;
        }
        else
        {
          audioSource.UnPause();
          active = true;
        }
      }
    }

    public void LoadStrings()
    {
      displayName = GameController.gc.strings.GetString(displayNameID);
    }

    public void OnSave(string file)
    {
      // recordPlayerID keeps the tags apart when several record players share one save file.
      ES2.Save(powered, file + "?tag=RecordPlayer" + recordPlayerID + "_powered");
      Debug.Log("Saved: RecordPlayer" + recordPlayerID + "_powered " + powered);
      ES2.Save(active, file + "?tag=RecordPlayer" + recordPlayerID + "_active");
      Debug.Log("Saved: RecordPlayer_active" + active);
    }

    public void OnLoad(string file)
    {
      powered = ES2.Load<bool>(file + "?tag=RecordPlayer" + recordPlayerID + "_powered");
      Debug.Log("Loaded: RecordPlayer" + recordPlayerID + "_powered " + powered);
      active = ES2.Load<bool>(file + "?tag=RecordPlayer" + recordPlayerID + "_active");
      Debug.Log("Loaded: RecordPlayer" + recordPlayerID + "_active" + active);
      if(powered == true)
      {
        if(active == true)
        {
          // Play starts the clip from its beginning rather than resuming a position. If the player
          // is unpowered, nothing changes here and Update powers it once the generator is active.
          audioSource.Play();
        }
        else
        {
          audioSource.Pause();
        }
      }
    }
}

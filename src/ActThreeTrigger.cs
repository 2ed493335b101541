/*
 * Moves the game to night once the note on this object is read: Update polls the note every frame,
 * and the saved triggered flag stops the switch from repeating.
 */
using UnityEngine;

public class ActThreeTrigger : MonoBehaviour, ISaveLoad {
    public Note peytonNote;
    public LightingManager lighting;

    public bool triggered;

	// Use this for initialization
	void Start ()
	{
	    GameController.gc.save.RegisterSaveObject(this);
	    peytonNote = GetComponent<Note>();
		lighting = FindObjectOfType<LightingManager>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (!triggered && peytonNote.hasBeenRead)
	    {
	        StartActThree();
	    }
	}

    public void StartActThree()
    {
        triggered = true;
        lighting.SetLightingToNight();

        GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_REACH_NIGHT);
    }
    
    public void OnSave(string file)
    {
        ES2.Save(triggered, file + "?tag=ActThreeTriggered");
    }

    /// <summary>
    /// Restores only the flag; a loaded true keeps Update from calling StartActThree, so its
    /// lighting and achievement steps don't rerun.
    /// </summary>
    public void OnLoad(string file)
    {
        triggered = ES2.Load<bool>(file + "?tag=ActThreeTriggered");
    }
}

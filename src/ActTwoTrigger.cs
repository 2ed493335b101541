/*
 * Moves the game to dusk, with somber music, once the key pickup on this object is taken; Update
 * polls the pickup each frame and the saved triggered flag makes it fire once.
 */
using UnityEngine;

public class ActTwoTrigger : MonoBehaviour, ISaveLoad {
    public InventoryItemPickup key;
    public LightingManager lighting;

    public bool triggered;

    // Use this for initialization
    void Start ()
    {
	    // Registration happens in Start, after GameController.LoadGame has cleared the registry
	    // and reloaded the scene, so the trigger rejoins on each load.
	    GameController.gc.save.RegisterSaveObject(this);
	    key = GetComponent<InventoryItemPickup>();
	    lighting = FindObjectOfType<LightingManager>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (!triggered && key.pickedUp)
	    {
	        StartActTwo();
	    }
	}

    public void StartActTwo()
    {
        triggered = true;
        GameController.gc.music.StartMusic("somber");
        lighting.SetLightingToDusk();
        GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_REACH_DUSK);
    }
    
    public void OnSave(string file)
    {
        ES2.Save(triggered, file + "?tag=ActTwoTriggered");
    }

    public void OnLoad(string file)
    {
        triggered = ES2.Load<bool>(file + "?tag=ActTwoTriggered");
    }
}

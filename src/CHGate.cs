/*
 * Watches the Door on the same object. The first time that door is open, it starts the "somber"
 * music and, when Steam is initialized, unlocks the ranch-entry achievement. The triggered flag is
 * saved and loaded, so this happens once across saves.
 */
using UnityEngine;

public class CHGate : MonoBehaviour, ISaveLoad
{
    MusicController music;
    Door door;
    public bool triggered;

    // Start is called before the first frame update
    void Start()
    {
        GameController.gc.save.RegisterSaveObject(this);
        door = GetComponent<Door>();
        music = GameController.gc.music;
    }

    // Update is called once per frame
    void Update()
    {
        if (!triggered && door.IsOpen())
        {
            triggered = true;
            music.StartMusic("somber");

            // Without an initialized Steam session the achievement is skipped, but the music and
            // the flag still apply.
            if(SteamManager.Initialized)
            {
                GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_ENTER_RANCH);
            }
        }
    }

    public void OnSave(string file)
    {
        ES2.Save<bool>(triggered, file + "?tag=CHGateTrigger");
        Debug.Log("Saved: CHGate Trigger: " + triggered);
    }

    public void OnLoad(string file)
    {
        triggered = ES2.Load<bool>(file + "?tag=CHGateTrigger");
        Debug.Log("Loaded: CHGate Trigger: " + triggered);
    }
}

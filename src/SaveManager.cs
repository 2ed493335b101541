/*
 * Writes and restores the game state in the save file: global player and world values are written
 * under fixed tags, then each registered ISaveLoad object writes its own. Loading, run as a
 * coroutine after the compound scene reloads, restores registered objects first, then counters,
 * ambient audio zone, terrain and finally the player's position. Objects join the registry through
 * RegisterSaveObject, which ignores repeats.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public string saveFileName;
    public string optionsFileName;
	/// <summary>
	/// Filled as objects register and cleared by GameController.LoadGame before a reload; SaveGame
	/// and LoadGame walk it in registration order.
	/// </summary>
	public List<ISaveLoad> saveObjects;

    public SaveMessage message;

    public GameObject fadeInPrefab;

    private void Awake()
    {
        saveObjects = new List<ISaveLoad>();
    }

    public void SaveGame()
	{
		//Save version of the game
		ES2.Save(Application.version, saveFileName + "?tag=version");
	    
		//Save player position/rotation
		ES2.Save(GameController.gc.pc.transform.position, saveFileName + "?tag=playerPos");
		ES2.Save(GameController.gc.pc.transform.rotation, saveFileName + "?tag=playerRot");
		ES2.Save(GameController.gc.pc.playerCamera.transform.rotation, saveFileName + "?tag=cameraRot");
		
		ES2.Save(GameController.gc.foundTapes, saveFileName + "?tag=foundTapes");
		ES2.Save(GameController.gc.totalTimeThisGame, saveFileName + "?tag=totalTimeThisGame");

	    // A null zone is saved as Exterior, the value LoadGame treats as outside any zone.
	    if(GameController.gc.ambientAudio.currentAudioZone != null)
        {
            ES2.Save(GameController.gc.ambientAudio.currentAudioZone.name, saveFileName + "?tag=currentAudioZoneName");
        }
	    else
        {
            ES2.Save("Exterior", saveFileName + "?tag=currentAudioZoneName");
        }

        Terrain t = FindObjectOfType<Terrain>();

        ES2.Save(t.enabled, saveFileName + "?tag=terrainEnabled");

		//run through registered save items
		foreach(ISaveLoad saveItem in saveObjects)
		{
			saveItem.OnSave(saveFileName);
		}

	    message.EnableSaveMessage();

		Debug.Log("save objects loaded: count = "+ saveObjects.Count);
	}

	public System.Collections.IEnumerator LoadGame()
    {
	    //Load game version so we know what version of the game our save belongs to
        string version = ES2.Load<string>(saveFileName + "?tag=version");

        // A mismatch is only logged; loading carries on.
        if (!version.Equals(Application.version))
        {
            Debug.Log("version mismatch! trying to load: " + version + " but current version is: " + Application.version);
        }
		//wait for all managed strings to load
		yield return null;

		//run through registered save items
		foreach(ISaveLoad saveItem in saveObjects)
		{
			// Because of the one-frame yield above, objects that register in Start after the scene
			// load are already listed here.
			saveItem.OnLoad(saveFileName);
			Debug.Log("loaded save data for: " + saveItem);
		}

		GameController.gc.InstantiateFadeIn(3, 3);

		GameController.gc.foundTapes = ES2.Load<int>(saveFileName + "?tag=foundTapes");
		GameController.gc.totalTimeThisGame = ES2.Load<float>(saveFileName + "?tag=totalTimeThisGame");

	    string zoneName = ES2.Load<string>(saveFileName + "?tag=currentAudioZoneName");

	    // Any other name is looked up with GameObject.Find, so the zone object must exist in the
	    // scene under exactly that name or GetComponent is called on null.
	    if (zoneName == "Exterior")
	    {
            GameController.gc.ambientAudio.StartAmbientAudio();
        }
	    else
	    {
		    GameController.gc.ambientAudio.currentAudioZone = GameObject.Find(zoneName).GetComponent<AudioZone>();
		    GameController.gc.ambientAudio.currentAudioZone.ActivateAudioZone();
		    GameController.gc.ambientAudio.StartAmbientAudio();
	    }

        Terrain terrain = FindObjectOfType<Terrain>();
		terrain.enabled = ES2.Load<bool>(saveFileName + "?tag=terrainEnabled");
		
		LoadPlayerPosition();
	    
        Debug.Log("save objects loaded: count = " + saveObjects.Count);
        GameController.gc.music.StopMusic();
	}

	public void LoadPlayerPosition()
	{
		GameController.gc.pc.transform.position = ES2.Load<Vector3>(saveFileName + "?tag=playerPos");
		GameController.gc.pc.transform.rotation = ES2.Load<Quaternion>(saveFileName + "?tag=playerRot");
		GameController.gc.pc.playerCamera.transform.rotation = ES2.Load<Quaternion>(saveFileName + "?tag=cameraRot");
	}

	public void RegisterSaveObject(ISaveLoad obj)
	{
		// A repeat registration is ignored, so each object saves and loads once per pass.
		if(!saveObjects.Contains(obj))
		{
			saveObjects.Add(obj);
		}
	}
}

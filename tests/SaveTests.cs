/*
 * Tests how the game saves and reloads through ES2 paths of the form file?tag=name. The
 * constructor registers a compound scene that also builds a door, a pickup, a tape and an audio
 * zone. ChangeTheCompound moves each of these away from its starting state, and Saved<T> reads one
 * tag back from the save file. The J3 and J4 tests check the quick save and its message, Continue
 * from the main menu, a version mismatch and a missing tag. The Es2 tests check the store on its
 * own: value round-trips, per-tag replacement and missing file or tag errors.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Rewired;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// This is the file the game writes; every tag read by Saved comes from it.
    /// </summary>
    const string SaveFile = "savegame.txt";
    static readonly Vector3 SavedPos = new Vector3(12f, 1f, -5f);
    static readonly Quaternion SavedRot = Quaternion.Euler(0f, 90f, 0f);
    static readonly Quaternion SavedCameraRot = Quaternion.Euler(20f, 90f, 0f);

    public SaveTests()
    {
        // Every load of "compound", including the one Continue performs, rebuilds the standard
        // compound plus the saveable objects.
        Host.RegisterScene("compound", () => { Scenes.Compound(); SaveableObjects(); });
    }

    /// <summary>A locked door on its hinge, a shovel pickup, a tape, an audio zone.</summary>
    static void SaveableObjects()
    {
        GameObject doorObject = Scenes.Make("Barn Door", Scenes.Make("Barn Door Hinge").transform);
        doorObject.AddComponent<BoxCollider>();
        Mesh(doorObject);
        doorObject.AddComponent<AudioSource>().playOnAwake = false;
        doorObject.AddComponent<Toast>();
        // The door sits under a hinge object and has its own collider, mesh, audio and Toast.
        Door door = doorObject.AddComponent<Door>();
        door.displayNameID = "barn_door_name";
        door.lockedTextID = "door_locked";
        door.unlockingTextID = "door_unlocking";
        door.wrongItemTextID = "door_wrong_item";
        // doorID is a serialized private field the scene file sets.
        typeof(Door).GetField("doorID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(door, "barn_door");
        // The door starts locked, so the untouched save stores barn_door_locked as true.
        door.LockDoor();

        GameObject shovel = Scenes.Make("Shovel");
        shovel.transform.position = new Vector3(3f, 1f, 3f);
        Mesh(shovel);
        shovel.AddComponent<BoxCollider>();
        InventoryItemPickup pickup = shovel.AddComponent<InventoryItemPickup>();
        // The saved flag for this pickup is read back as "shovel_pickedUp".
        pickup.itemName = "shovel";
        pickup.displayNameID = "item_shovel_name";
        pickup.descriptionID = "item_shovel_description";

        GameObject tape = Scenes.Make("Mines Tape");
        Mesh(tape);
        VO_Mines vo = tape.AddComponent<VO_Mines>();
        vo.displayNameID = "tape_deck_name";
        vo.spotlight = Scenes.Make("Spotlight", tape.transform).AddComponent<Light>();
        // After a load, the button light is expected off for a tape already triggered.
        vo.buttonLight = Scenes.Make("Button Light", tape.transform).AddComponent<Light>();
        vo.regularMat = new Material(Shader.Find("Standard"));

        AudioZone zone = Scenes.Make("Barn Zone").AddComponent<AudioZone>();
        zone.transform.position = new Vector3(20f, 0f, 0f);
        // The test later checks for this clip by name, playing on the interior loop after
        // Continue.
        zone.ambientLoop = Scenes.Clip("barn_loop", 30f);
        zone.randomClips = new AudioClip[0];
    }

    /// <summary>Plays on: the door unlocked, the shovel picked up, the tape marked and counted, the barn zone
    /// entered, the terrain off, the player moved and turned.</summary>
    static void ChangeTheCompound()
    {
        // Each change flips one saved tag: the door is unlocked, the shovel is taken into the
        // inventory, the tape is counted to give foundTapes 1, the zone is entered and the terrain
        // is switched off.
        Find<Door>().UnlockDoor();
        Find<InventoryItemPickup>().OnInteract();
        Find<VO_Mines>().hasBeenTriggered = true;
        gc.UnlockTapeAndCheckProgress();
        Find<AudioZone>().ActivateAudioZone();
        Find<Terrain>().enabled = false;
        // Half a second runs before the player is placed, so the transform and camera values set
        // below are what the save records.
        Run(0.5f);
        gc.pc.transform.position = SavedPos;
        gc.pc.transform.rotation = SavedRot;
        gc.pc.playerCamera.transform.rotation = SavedCameraRot;
        Frame();
    }

    static T Saved<T>(string tag)
    {
        // For example, Saved<bool>("barn_door_locked") loads "savegame.txt?tag=barn_door_locked".
        return ES2.Load<T>(SaveFile + "?tag=" + tag);
    }

    [Fact]
    public void J3_SaveWritesTheGameAndShowsTheMessage()
    {
        StartNewGame();
        SaveMessage message = Find<SaveMessage>();
        Assert.False(message.savedTextUI.enabled);

        // The debug button saves the untouched compound: no zone, door locked.
        Press("DebugQuickSave");
        // The quick save writes the file to Application.persistentDataPath.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, SaveFile)));
        Assert.Equal("Exterior", Saved<string>("currentAudioZoneName"));
        Assert.True(Saved<bool>("barn_door_locked"));
        Assert.True(Saved<bool>("terrainEnabled"));
        Assert.True(message.savedTextUI.enabled);
        Assert.Equal("Game saved", message.savedTextUI.text);
        // The message is still up 2.8 s after the save and gone by 3.1 s.
        Run(2.8f);
        Assert.True(message.savedTextUI.enabled);
        Run(0.3f);
        Assert.False(message.savedTextUI.enabled);

        ChangeTheCompound();
        // Registering an object again keeps one entry.
        int registered = gc.save.saveObjects.Count;
        gc.save.RegisterSaveObject(Find<Door>());
        // The door is already registered, so the count is unchanged.
        Assert.Equal(registered, gc.save.saveObjects.Count);

        gc.SaveGame();
        Assert.Equal("1.0", Saved<string>("version"));
        Assert.Equal(SavedPos, Saved<Vector3>("playerPos"));
        Assert.True(SavedRot == Saved<Quaternion>("playerRot"));
        Assert.True(SavedCameraRot == Saved<Quaternion>("cameraRot"));
        Assert.Equal(1, Saved<int>("foundTapes"));
        // The saved time matches the running total, which covers the new-game start and the runs
        // so far, between 4 and 10 seconds.
        Assert.Equal(gc.totalTimeThisGame, Saved<float>("totalTimeThisGame"));
        Assert.InRange(gc.totalTimeThisGame, 4f, 10f);
        Assert.Equal("Barn Zone", Saved<string>("currentAudioZoneName"));
        Assert.False(Saved<bool>("terrainEnabled"));
        Assert.False(Saved<bool>("barn_door_locked"));
        Assert.True(Saved<bool>("shovel_pickedUp"));
        Assert.True(Saved<bool>("VO_Mines"));
        // The inventory is saved as a list under its own tag and holds only the shovel.
        InventoryItem item = Assert.Single(ES2.LoadList<InventoryItem>(SaveFile + "?tag=inventory"));
        Assert.Equal("shovel", item.name);
        Assert.True(message.savedTextUI.enabled);
    }

    [Fact]
    public void J4_ContinueRestoresTheSavedGame()
    {
        StartNewGame();
        ChangeTheCompound();
        gc.SaveGame();
        float savedTime = gc.totalTimeThisGame;

        // A fresh boot finds the save and offers Continue.
        Host.StartIn("main_menu");
        Frame();
        UIMainMenu menu = Find<UIMainMenu>();
        Assert.True(menu.continueGame.interactable);
        Assert.Same(menu.continueGame, menu.newGame.navigation.selectOnDown);
        // The fresh boot starts with no tapes counted; the saved count returns only after loading.
        Assert.Equal(0, gc.foundTapes);

        menu.continueGame.onClick.Invoke();
        // Clicking Continue locks the menu. At 3.9 s the screen is almost black but the menu scene
        // is still active, and by 4.7 s the compound has loaded.
        Assert.False(menu.mainMenuGroup.interactable);
        Run(3.9f);
        Assert.Equal("main_menu", ActiveScene);
        Assert.InRange(menu.fadeToBlackImage.color.a, 0.9f, 1f);
        Run(0.8f);
        Assert.Equal("compound", ActiveScene);

        Assert.False(Find<Door>().IsLocked());
        InventoryItemPickup pickup = Find<InventoryItemPickup>();
        Assert.True(pickup.pickedUp);
        Assert.False(pickup.GetComponent<MeshRenderer>().enabled);
        Assert.False(pickup.GetComponent<Collider>().enabled);
        VO_Mines tape = Find<VO_Mines>();
        Assert.True(tape.hasBeenTriggered);
        Assert.False(tape.buttonLight.enabled);
        InventoryItem item = Assert.Single(gc.pc.inventory.inventory);
        // The item comes back with its description text and obtained flag as well as its name.
        Assert.Equal(("shovel", "A rusty shovel. Still sturdy enough to dig with.", true),
            (item.name, item.description, item.obtained));

        Assert.Equal(SavedPos, gc.pc.transform.position);
        Assert.True(SavedRot == gc.pc.transform.rotation);
        Assert.True(SavedCameraRot == gc.pc.playerCamera.transform.rotation);
        AudioZone zone = Find<AudioZone>();
        Assert.Same(zone, gc.ambientAudio.currentAudioZone);
        Assert.True(zone.active);
        Assert.Equal("barn_loop", gc.ambientAudio.interiorLoop.clip.name);
        Assert.True(gc.ambientAudio.interiorLoop.isPlaying);
        Assert.False(Find<Terrain>().enabled);
        Assert.Equal(1, gc.foundTapes);
        // Play time resumes from the saved total rather than restarting from zero.
        Assert.InRange(gc.totalTimeThisGame, savedTime, savedTime + 1f);
        Assert.False(gc.music.audioSource.isPlaying);
        // After loading, the music is silent and the Default input map is active.
        Assert.True(InputHost.IsMapEnabled("Default"));
    }

    [Fact]
    public void J4_OtherVersionLoadsAndMissingTagFails()
    {
        // This save comes straight from the compound with no zone entered, so it records the
        // exterior.
        Host.StartIn("compound");
        Run(0.5f);
        gc.pc.transform.position = SavedPos;
        gc.SaveGame();

        // The game was updated since: the mismatch is logged and the save loads, outdoors.
        Application.version = "1.1";
        List<string> log = new List<string>();
        // The captured log is checked for the mismatch line. The handler is removed in finally, so
        // a failing load does not leave it attached.
        Application.LogCallback listen = (text, trace, type) => log.Add(text);
        Application.logMessageReceived += listen;
        try
        {
            gc.LoadGame();
            Run(0.5f);
        }
        finally
        {
            Application.logMessageReceived -= listen;
        }
        Assert.Contains("version mismatch! trying to load: 1.0 but current version is: 1.1", log);
        Assert.Equal(SavedPos, gc.pc.transform.position);
        // No zone is current and the exterior loop plays, as stored.
        Assert.Null(gc.ambientAudio.currentAudioZone);
        Assert.True(gc.ambientAudio.exteriorLoop.isPlaying);

        // A save written before the barn door existed lacks its tag.
        ES2.Delete(SaveFile + "?tag=barn_door_locked");
        gc.LoadGame();
        // The missing tag surfaces while the loaded game runs, not at the LoadGame call, and the
        // error names the tag.
        KeyNotFoundException e = Assert.Throws<KeyNotFoundException>(() => Run(0.5f));
        Assert.Contains("barn_door_locked", e.Message);
    }

    /// <summary>
    /// This gives an enum type for the round-trip test.
    /// </summary>
    enum Weather { Clear, Fog }

    [Fact]
    public void Es2_IdentifiersAndTypesRoundTrip()
    {
        ES2.Save(7, "round.txt?tag=int");
        ES2.Save(0.1f, "round.txt?tag=float");
        ES2.Save(true, "round.txt?tag=bool");
        ES2.Save("dusk \"late\"", "round.txt?tag=string");
        ES2.Save(Weather.Fog, "round.txt?tag=enum");
        ES2.Save(new Vector3(1.5f, -2f, 1e-3f), "round.txt?tag=vector");
        ES2.Save(Quaternion.Euler(10f, 20f, 30f), "round.txt?tag=rotation");
        ES2.Save(new List<InventoryItem> { new InventoryItem("key", "A key.", true, true, null), new InventoryItem() },
            "round.txt?tag=items");
        // Saving a tag again replaces only that tag; another file keeps its own tags.
        ES2.Save(8, "round.txt?tag=int");
        ES2.Save(1, "other.txt?tag=int");

        Assert.Equal(8, ES2.Load<int>("round.txt?tag=int"));
        Assert.Equal(0.1f, ES2.Load<float>("round.txt?tag=float"));
        Assert.True(ES2.Load<bool>("round.txt?tag=bool"));
        Assert.Equal("dusk \"late\"", ES2.Load<string>("round.txt?tag=string"));
        Assert.Equal(Weather.Fog, ES2.Load<Weather>("round.txt?tag=enum"));
        Assert.Equal(new Vector3(1.5f, -2f, 1e-3f), ES2.Load<Vector3>("round.txt?tag=vector"));
        Assert.Equal(Quaternion.Euler(10f, 20f, 30f), ES2.Load<Quaternion>("round.txt?tag=rotation"));
        List<InventoryItem> items = ES2.LoadList<InventoryItem>("round.txt?tag=items");
        Assert.Equal(2, items.Count);
        Assert.Equal(("key", "A key.", true, true), (items[0].name, items[0].description, items[0].obtained, items[0].isKeyItem));
        // A default-constructed item round-trips with a null name.
        Assert.Null(items[1].name);
        Assert.Equal(1, ES2.Load<int>("other.txt?tag=int"));
        // Loading a tag as a type other than the one it was saved as throws InvalidCastException.
        Assert.Throws<System.InvalidCastException>(() => ES2.Load<int>("round.txt?tag=string"));
    }

    [Fact]
    public void Es2_ExistsOnFileAndTag_MissingTagThrows()
    {
        // Before anything is saved, neither the file nor the tag exists, and loading throws
        // FileNotFoundException. Once the file exists, a missing tag throws KeyNotFoundException
        // naming that tag.
        Assert.False(ES2.Exists(SaveFile));
        Assert.False(ES2.Exists(SaveFile + "?tag=version"));
        Assert.Throws<FileNotFoundException>(() => ES2.Load<string>(SaveFile + "?tag=version"));

        ES2.Save("1.0", SaveFile + "?tag=version");
        Assert.True(ES2.Exists(SaveFile));
        Assert.True(ES2.Exists(SaveFile + "?tag=version"));
        Assert.False(ES2.Exists(SaveFile + "?tag=playerPos"));
        KeyNotFoundException e = Assert.Throws<KeyNotFoundException>(() => ES2.Load<Vector3>(SaveFile + "?tag=playerPos"));
        Assert.Contains("playerPos", e.Message);
    }
}

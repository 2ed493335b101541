/*
 * Checks the compound's story scripts: act beats, memory sequences, ambient zones, terrain
 * triggers, and how their state survives a save and load. Props builds small scene objects placed
 * along x at height 1. Walking the player between x values therefore enters and leaves their
 * trigger volumes, while Use brings an object into view and presses Interact. StoryTests registers
 * a compound that calls Story, Memories or StartWithAmbience, and these fill the test's fields.
 * The registration runs again on every compound load, so after a load those fields point at the
 * new objects.
 */
using System;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Story objects as the compound scene holds them, and the player walking and looking.</summary>
static class Props
{
    /// <summary>
    /// Puts the object at (x, 1, 0). A trigger gets a default unit box, so it spans x-0.5 to x+0.5
    /// across the player's path.
    /// </summary>
    public static GameObject At(string name, float x, bool trigger = false)
    {
        GameObject go = Scenes.Make(name);
        go.transform.position = new Vector3(x, 1f, 0f);
        if (trigger)
            go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    // Something to look at and use: a collider for the view ray and a renderer.
    public static T Seen<T>(string name) where T : Component
    {
        // Parked at x = -30, off the walking path, until Use moves it into view.
        GameObject go = At(name, -30f);
        go.AddComponent<BoxCollider>();
        GameTest.Mesh(go);
        return go.AddComponent<T>();
    }

    public static AudioSource Audio(GameObject go, AudioClip clip, bool playOnAwake = false)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // Both flags take the same value, so an autoplaying source also loops.
        a.playOnAwake = a.loop = playOnAwake;
        a.clip = clip;
        return a;
    }

    public static Light Light(string name, Transform parent, bool on)
    {
        Light l = Scenes.Make(name, parent).AddComponent<Light>();
        l.enabled = on;
        return l;
    }

    /// <summary>
    /// Builds a single SRT cue that shows the line from 0 to 5 seconds.
    /// </summary>
    public static TextAsset Srt(string line) => new TextAsset("1\n00:00:00,000 --> 00:00:05,000\n" + line + "\n");

    public static Door Door(string name, bool locked = false)
    {
        // The door is a child of a hinge placed at x = -20.
        GameObject go = Scenes.Make(name, At(name + " Hinge", -20f).transform);
        go.AddComponent<BoxCollider>();
        Audio(go, null);
        Door d = go.AddComponent<Door>();
        // Empty sound arrays and one shared text ID keep the door usable without clips or separate
        // texts.
        d.openSounds = d.closeSounds = new AudioClip[0];
        d.displayNameID = d.lockedTextID = d.unlockingTextID = d.wrongItemTextID = "door_name";
        if (locked)
            d.LockDoor();
        return d;
    }

    public static T Prefab<T>(string name) where T : Component
    {
        T c = Scenes.MakeUI(name, null).AddComponent<T>();
        // Registered with Host as a prefab so scripts can clone it; Unity names each clone with a
        // (Clone) suffix.
        Host.MakePrefab(c.gameObject);
        return c;
    }

    public static T WithToast<T>(T c) where T : Component
    {
        c.gameObject.AddComponent<Toast>().toastUI = Scenes.ToastPrefab();
        return c;
    }

    public static InventoryItemPickup Pickup(string itemName)
    {
        InventoryItemPickup p = Seen<InventoryItemPickup>(itemName);
        p.itemName = itemName;
        p.displayNameID = p.descriptionID = "item_key_name";
        return p;
    }

    public static Note Note(string name)
    {
        Note n = Seen<Note>(name);
        // Adds a child light that starts on.
        Light(name + " Light", n.transform, true);
        Audio(n.gameObject, Scenes.Clip("page", 0.5f));
        n.gameObject.AddComponent<NotePage>().pageNum = 1;
        n.GetComponent<NotePage>().textID = "note_page_1";
        n.noteUI = Scenes.NotePrefab();
        n.methodToTrigger = "";
        n.displayNameID = n.unreadableTextID = "note_name";
        return n;
    }

    public static LightingManager Lighting()
    {
        LightingManager l = Scenes.Make("Lighting").AddComponent<LightingManager>();
        l.directionalLight = Light("Sun", l.transform, true);
        l.spotAmbientLights = new[] { Light("Spot", l.transform, true) };
        l.duskDirectionalColor = l.duskAmbientColor = Color.red;
        l.nightDirectionalColor = l.nightSpotAmbientColor = Color.blue;
        l.morningDirectionalColor = Color.yellow;
        return l;
    }

    // Moves the player to each place in turn, running frames there so trigger volumes see it.
    public static void Walk(params float[] xs)
    {
        // Each position is held for three 1/30-second frames so trigger enter and exit both
        // register. Passing from one side of a trigger to the other crosses it.
        GameObject player = GameController.gc.pc.gameObject;
        foreach (float x in xs)
        {
            player.transform.position = new Vector3(x, 1f, 0f);
            for (int i = 0; i < 3; i++)
                Host.Frame(1f / 30f);
        }
    }

    // Puts the thing in the middle of the view, presses Interact, and puts it back.
    public static void Use(Component thing)
    {
        Transform view = Camera.main.transform;
        Vector3 before = thing.transform.position;
        // Moves the object 1.2 units along the camera's forward axis, where the view ray meets it.
        // It goes back after one 1/30-second frame so it does not stay in the way.
        thing.transform.position = view.position + view.forward * 1.2f;
        Rewired.InputHost.Press("Interact");
        Host.Frame(1f / 30f);
        thing.transform.position = before;
    }
}

public class StoryTests : GameTest
{
    /// <summary>
    /// Story, Memories and StartWithAmbience set these fields inside the scene registration, so a
    /// reload refreshes them.
    /// </summary>
    LightingManager lighting;
    InventoryItemPickup key, seal;
    Note peytonNote;
    Door gate;
    AudioSource singing;
    ParticleSystem birds;
    AndrewJacket jacket;
    ChapelJournals journals;
    MonoBehaviour[] memories;
    MemoryTrigger6 memory6;
    MemoryBunkerEndTeleport teleport;
    AudioZone zone;
    DisableTerrainTrigger terrainTrigger;

    void Story()
    {
        // Builds every act object: the key and peytonNote start acts two and three, then come the
        // seal, the gate, triggers at x 10, 20 and 30, the jacket tied to the bird trigger, and
        // three journals guarding a locked bunker door.
        lighting = Props.Lighting();
        key = Props.Pickup("key");
        key.gameObject.AddComponent<ActTwoTrigger>();
        peytonNote = Props.Note("Peyton Note");
        peytonNote.gameObject.AddComponent<ActThreeTrigger>();
        seal = Props.WithToast(Props.Pickup("seal"));
        SealPickup sealPickup = seal.gameObject.AddComponent<SealPickup>();
        sealPickup.ghostLight = Props.Light("Ghost Light", seal.transform, true);
        sealPickup.sealPickedUpTextID = "";
        gate = Props.Door("Gate");
        gate.gameObject.AddComponent<CHGate>();
        Props.At("Barn Music", 10f, true).AddComponent<BarnMusicTrigger>();
        GameObject singer = Props.At("Throat Singing", 20f, true);
        singing = Props.Audio(singer, Scenes.Clip("throat_singing", 30f), true);
        singer.AddComponent<ThroatSinging>();
        BirdParticleTrigger birdTrigger = Props.At("Birds", 30f, true).AddComponent<BirdParticleTrigger>();
        // The chained assignment gives the trigger and the test the same particle system.
        birds = birdTrigger.particleSystem = Scenes.Make("Bird Particles").AddComponent<ParticleSystem>();
        ParticleSystem.MainModule main = birds.main;
        // Non-looping with a one-second duration, so it stops being alive about a second after it
        // plays.
        main.loop = false;
        main.duration = 1f;
        jacket = Props.WithToast(Props.Seen<AndrewJacket>("Jacket"));
        jacket.birdParticleTrigger = birdTrigger;
        jacket.displayNameID = jacket.unCheckedTextID = jacket.checkedTextID = jacket.itemDescriptionID = "jacket_name";
        journals = Scenes.Make("Chapel Journals").AddComponent<ChapelJournals>();
        journals.journal1 = Props.Note("Journal 1");
        journals.journal2 = Props.Note("Journal 2");
        journals.journal3 = Props.Note("Journal 3");
        journals.bunkerDoorOuter = Props.Door("Bunker Door Outer", true);
    }

    /// <summary>
    /// A journal counts as shown only when both its renderer and its collider are on.
    /// </summary>
    static bool Shown(Note n) => n.GetComponent<MeshRenderer>().enabled && n.GetComponent<Collider>().enabled;

    static void Read(Note note)
    {
        // Uses the note, then presses Interact again and runs a frame before the test moves on.
        Props.Use(note);
        Press("Interact");
        Frame();
    }

    [Fact]
    public void J21_StoryBeatsFireOnceAndTheLightingComesBackOnLoad()
    {
        SteamClientStandIn.Running = true;
        Host.RegisterScene("compound", () => { Scenes.Compound(); Story(); });
        StartNewGame();
        AudioSource music = gc.music.audioSource;
        // Taking the key starts act two: the music switches to somber and the ambient light turns
        // dusk red.
        Props.Use(key);
        Frame();
        Assert.Equal("somber", music.clip.name);
        Assert.Equal(Color.red, RenderSettings.ambientLight);
        gc.music.StopMusic(); // act two must not start it again
        // peytonNote brings night blue to the spot lights and leaves the stopped music silent.
        Read(peytonNote);
        Assert.Equal(Color.blue, lighting.spotAmbientLights[0].color);
        Assert.False(music.isPlaying);

        // Taking the seal switches its ghost light on and opens a toast, which the next Interact
        // answers.
        Props.Use(seal);
        Frame();
        Assert.True(seal.GetComponent<SealPickup>().ghostLight.enabled && Find<UIToast>() != null);
        Press("Interact");
        // The music is stopped first so the checks can show that opening the gate starts it.
        gc.music.StopMusic();
        Props.Use(gate);
        Run(0.2f);
        Assert.True(gate.IsOpen() && music.isPlaying);
        // Each of the four stages stored its own achievement.
        Assert.True(new[] { "ACH_REACH_DUSK", "ACH_REACH_NIGHT", "ACH_SEAL", "ACH_ENTER_RANCH" }.All(SteamClientStandIn.IsStored));

        // Crossing x 10 switches the music to staccato, crossing x 20 stops the throat singing,
        // and reaching x 30 alone does not release the birds.
        Props.Walk(10f);
        Assert.Equal("staccato", music.clip.name);
        Props.Walk(20f);
        Assert.False(singing.isPlaying);
        Props.Walk(30f);
        Assert.False(birds.IsAlive());
        Props.Use(jacket);
        Press("Interact");
        // After the jacket is used, leaving and re-entering the bird trigger plays the birds. Past
        // their one-second duration the trigger is gone.
        Props.Walk(0f, 30f);
        Assert.True(birds.IsAlive());
        Run(1.1f);
        Assert.Null(Find<BirdParticleTrigger>());
        Props.Walk(0f);

        Note[] j = { journals.journal1, journals.journal2, journals.journal3 };
        Read(j[1]); // not yet in view: the first comes first
        Assert.Equal(new[] { true, false, false }, j.Select(Shown));
        Read(j[0]);
        // Reading the first journal hides it and shows the second.
        Assert.Equal(new[] { false, true, false }, j.Select(Shown));
        // A game loaded with the second journal current shows that one alone.
        gc.SaveGame();
        gc.LoadGame();
        Run(0.5f);
        // Rebuilt because the reload ran Story again, and journals now holds the new journal
        // objects.
        j = new[] { journals.journal1, journals.journal2, journals.journal3 };
        Assert.Equal(new[] { false, true, false }, j.Select(Shown));
        Read(j[1]);
        Read(j[2]);
        Run(0.2f);
        // After all three journals are read, none is shown and the outer bunker door stands open
        // and unlocked.
        Assert.DoesNotContain(true, j.Select(Shown));
        Assert.True(journals.bunkerDoorOuter.IsOpen() && !journals.bunkerDoorOuter.IsLocked());

        gc.SaveGame();
        gc.LoadGame();
        Run(0.5f);
        // A second save and load restores the night light and keeps finished beats finished: no
        // barn trigger, no first journal, no music.
        Assert.Equal(Color.blue, lighting.directionalLight.color);
        Assert.Null(Find<BarnMusicTrigger>());
        Assert.False(Shown(journals.journal1) || music.isPlaying);
    }

    void Memories()
    {
        // Adds MemoryTrigger1 to MemoryTrigger6 at x 100 to 150, ten units apart. Their public
        // Light, Door and AudioSource fields are filled by reflection, so no type needs its own
        // wiring.
        memories = new MonoBehaviour[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject go = Props.At("Memory " + (i + 1), 100f + 10f * i, true);
            // Each type is found by number in the Game assembly.
            Type kind = Type.GetType("MemoryTrigger" + (i + 1) + ", Game");
            memories[i] = (MonoBehaviour)go.AddComponent(kind);
            // Lights whose field name starts with door begin on and all other lights begin off.
            // Each Door field gets a new unlocked door, and each AudioSource plays a two-second
            // clip.
            foreach (FieldInfo f in kind.GetFields())
            {
                if (f.FieldType == typeof(Light))
                    f.SetValue(memories[i], Props.Light(f.Name, go.transform, f.Name.StartsWith("door")));
                else if (f.FieldType == typeof(Door))
                    f.SetValue(memories[i], Props.Door(f.Name));
                else if (f.FieldType == typeof(AudioSource))
                    f.SetValue(memories[i], Props.Audio(go, Scenes.Clip("memory", 2f)));
            }
        }
        ((MemoryTrigger5)memories[4]).lighting = Props.Lighting();
        memory6 = (MemoryTrigger6)memories[5];
        // Memory 6 is linked to memory 5 as its previous trigger.
        memory6.prevTrigger = (MemoryTrigger5)memories[4];

        // The teleport trigger is at x 160, with its start at 159 and its end at 300.
        teleport = Props.At("Teleport", 160f, true).AddComponent<MemoryBunkerEndTeleport>();
        teleport.startPoint = Props.At("Teleport Start", 159f).transform;
        teleport.endPoint = Props.At("Teleport End", 300f).transform;
        teleport.bunkerWallOpen = Scenes.Make("Bunker Wall Open", Props.At("Bunker", 170f).transform).transform;
        teleport.bunkerWallClosed = Props.Prefab<MeshRenderer>("Bunker Wall Closed").transform;
        teleport.origChapel = Props.At("Chapel", 180f).transform;
        teleport.burnedChapel = Props.At("Burned Chapel", 180f).transform;
        // The burned chapel starts hidden; the teleport is what shows it.
        teleport.burnedChapel.gameObject.SetActive(false);
        teleport.bunkerDoor = Props.Door("Bunker Door", true);
    }

    static void AssertLights(MonoBehaviour memory, bool playing)
    {
        // While a memory plays, door lights are off and the rest are on; once it ends, the reverse
        // holds.
        foreach (FieldInfo f in memory.GetType().GetFields().Where(f => f.FieldType == typeof(Light)))
            Assert.Equal(f.Name.StartsWith("door") ? !playing : playing, ((Light)f.GetValue(memory)).enabled);
    }

    [Fact]
    public void J22_MemoriesShutThePlayerInTellTheirStoryAndOpenTheWayOn()
    {
        Host.RegisterScene("compound", () => { Scenes.Compound(); Memories(); });
        StartNewGame();
        // Gives memories 1 to 5 one subtitle cue each, naming the memory, through
        // DialogueManager's public fields.
        for (int i = 1; i <= 5; i++)
            typeof(DialogueManager).GetField("vo_memory" + i + "_subtitles").SetValue(gc.dialogue, new[] { Props.Srt("Memory " + i) });
        Terrain terrain = memory6.terrain = Find<Terrain>();
        memory6.terrainCol = terrain.gameObject.AddComponent<TerrainCollider>();
        // Reaching memory 6 first leaves its ahead door unlocked, because memory 5 has not played
        // yet.
        Props.Walk(150f);
        Assert.False(memory6.aheadDoor.IsLocked());

        for (int i = 0; i < 5; i++)
        {
            // dynamic reaches the same-named fields on six separate types.
            dynamic memory = memories[i];
            Props.Walk(100f + 10f * i);
            // Entering a memory locks both its doors, plays its audio and shows its subtitle. Two
            // seconds later the lights flip back and only the ahead door unlocks.
            Assert.True(memory.behindDoor.IsLocked() && memory.aheadDoor.IsLocked() && memory.audioSource.isPlaying);
            AssertLights(memories[i], true);
            Assert.Equal("Memory " + (i + 1), GameObject.Find("Subtitles").GetComponent<Text>().text);
            Run(2f);
            AssertLights(memories[i], false);
            Assert.True(memory.behindDoor.IsLocked() && !memory.aheadDoor.IsLocked());
        }
        // Memory 5 ends with its lighting's directional light in the morning colour.
        Assert.Equal(Color.yellow, ((MemoryTrigger5)memories[4]).lighting.directionalLight.color);

        Props.Walk(150f);
        // Memory 6 locks both doors, turns off the ahead door's collider and starts the climax
        // music. Three seconds later it restores that collider, unlocks the door, and turns off
        // the terrain and its collider.
        Assert.True(memory6.behindDoor.IsLocked() && memory6.aheadDoor.IsLocked());
        Assert.False(memory6.aheadDoor.GetComponent<Collider>().enabled);
        Assert.Equal("climax", gc.music.audioSource.clip.name);
        Run(3f);
        Assert.True(memory6.aheadDoor.GetComponent<Collider>().enabled && !memory6.aheadDoor.IsLocked());
        Assert.False(terrain.enabled || memory6.terrainCol.enabled);

        Props.Walk(160.3f);
        // Entering the teleport at 160.3 keeps the 1.3 offset from the start point, landing at 300
        // + 1.3 = 301.3.
        Assert.Equal(301.3f, gc.pc.transform.position.x, 3);
        // The open wall and the original chapel are hidden. A clone of the closed wall sits at the
        // open wall's position under the same parent, the burned chapel shows, and the bunker door
        // is unlocked.
        Assert.False(teleport.bunkerWallOpen.gameObject.activeSelf || teleport.origChapel.gameObject.activeSelf);
        Assert.Equal(teleport.bunkerWallOpen.position, teleport.bunkerWallOpen.parent.Find("Bunker Wall Closed(Clone)").position);
        Assert.True(teleport.burnedChapel.gameObject.activeSelf && !teleport.bunkerDoor.IsLocked());

        // A memory already played does not play again.
        Props.Walk(100f);
        // Walking back into the first memory does not play it again.
        Assert.False(((dynamic)memories[0]).audioSource.isPlaying);
    }

    AmbientAudioController StartWithAmbience()
    {
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            zone = Props.At("Kitchen", 40f, true).AddComponent<AudioZone>();
            zone.ambientLoop = Scenes.Clip("kitchen_loop", 30f);
            zone.randomClips = new[] { Scenes.Clip("drip") };
            terrainTrigger = Props.At("Terrain Trigger", 60f, true).AddComponent<DisableTerrainTrigger>();
        });
        StartNewGame();
        // The terrain and its collider are attached after the start, once the compound's Terrain
        // can be found.
        terrainTrigger.terrain = Find<Terrain>();
        terrainTrigger.col = terrainTrigger.terrain.gameObject.AddComponent<TerrainCollider>();
        return gc.ambientAudio;
    }

    [Fact]
    public void J23_AmbienceFollowsTheZonesMusicPlaysByNameAndTheTerrainBySide()
    {
        AmbientAudioController ambient = StartWithAmbience();
        // Going 43, then 40.4, then 38 leaves the zone on its low-x side, and that makes it the
        // current zone.
        Props.Walk(43f, 40.4f, 38f);
        Assert.Same(zone, ambient.currentAudioZone);
        Assert.True(ambient.interiorLoop.isPlaying && ambient.interiorLoop.clip == zone.ambientLoop);
        // Inside the zone, the exterior loop drops to 0.4 and the interior plays at 0.6.
        Assert.Equal(0.4f, ambient.exteriorLoop.volume, 3);
        Assert.Equal(0.6f, ambient.interiorLoop.volume, 3);
        int heard = ambient.interiorRandom.oneShots.Count;
        // Runs just past the next random sound: the remaining interval plus 0.1 seconds.
        Run(ambient.randomSoundInterval - ambient.timeSinceLastRandomSound + 0.1f);
        Assert.True(ambient.interiorRandom.oneShots.Count > heard);
        Assert.Equal(zone.randomClips[0], ambient.interiorRandom.oneShots.Last().clip);
        Assert.Equal(0.6f, ambient.interiorRandom.oneShots.Last().volumeScale, 3);
        // Leaving again toward high x clears the zone and sets the exterior volume back to 1.
        Props.Walk(40.4f, 43f);
        Assert.Null(ambient.currentAudioZone);
        Assert.False(ambient.interiorLoop.isPlaying);
        Assert.Equal(1f, ambient.exteriorLoop.volume);

        gc.music.StartMusic("staccato");
        Assert.True(gc.music.audioSource.isPlaying && gc.music.audioSource.clip.name == "staccato");
        // An unknown music name throws KeyNotFoundException.
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => gc.music.StartMusic("waltz"));

        // The terrain trigger follows the same rule: leaving to high x turns the terrain off, and
        // leaving to low x turns it back on.
        Props.Walk(58f, 60.4f, 62f);
        Assert.False(terrainTrigger.terrain.enabled || terrainTrigger.col.enabled);
        Props.Walk(60.4f, 58f);
        Assert.True(terrainTrigger.terrain.enabled && terrainTrigger.col.enabled);
    }

    [Fact]
    public void TriggersSwitchOnlyForThePlayerByTheSideLeftWhichFlipAxisTurns()
    {
        AmbientAudioController ambient = StartWithAmbience();
        // A crate with a Rigidbody crosses the zone toward low x, just as the player would, and
        // changes nothing.
        GameObject crate = Props.At("Crate", 40.4f);
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>();
        Run(0.1f);
        crate.transform.position = new Vector3(38f, 1f, 0f);
        Run(0.1f);
        Assert.Null(ambient.currentAudioZone);
        // Entering and leaving on the same side switches nothing.
        Props.Walk(43f, 40.4f, 43f);
        Assert.Null(ambient.currentAudioZone);
        // flipAxis reverses which side counts. Leaving toward high x now enters the zone, and for
        // the terrain, leaving toward low x disables it.
        zone.flipAxis = terrainTrigger.flipAxis = true;
        Props.Walk(40.4f, 43f);
        Assert.Same(zone, ambient.currentAudioZone);

        Props.Walk(62f, 60.4f, 62f);
        Assert.True(terrainTrigger.terrain.enabled);
        Props.Walk(60.4f, 58f);
        Assert.False(terrainTrigger.terrain.enabled);
    }
}

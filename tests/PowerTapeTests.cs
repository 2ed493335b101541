/*
 * Tests for powered props, tape decks, subtitles and the camcorder tape. A gas can starts the
 * generator that feeds a light switch, a table lamp, a record player and a hall lamp. Each of
 * twelve decks plays its clip once, with subtitles in the chosen language, and counts towards the
 * found tapes, the achievements and the save. Subtitle text is parsed into timed cues. The
 * camcorder's tape plays on the TV through the VCR. Props are built inside StartWith through the
 * Prop, Add, Lamp and Mesh helpers, and Add is given pairs of field name and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Video;
using Xunit;

public class PowerTapeTests : PropTest
{
    /// <summary>
    /// Reads the emission colour from the renderer on the component's own object or the nearest
    /// parent that has one.
    /// </summary>
    static Color Emission(Component c) => c.GetComponentInParent<Renderer>().material.GetColor("_EmissionColor");

    [Fact]
    public void J16_TheGasCanStartsTheGeneratorThatPowersTheHall()
    {
        Generator gen = null;
        LightSwitch wall = null;
        TableLamp lamp = null;
        RecordPlayer record = null;
        CHGeneratorLamp hallLamp = null;
        Note note = null;
        Light bulb = null;
        MeshRenderer chain = null;
        StartWith(() =>
        {
            // The startup clip is made with 1f, which the Run(1.1f) below waits past before the
            // hall lamp is checked.
            gen = Add<Generator>(Prop(0f, 3f, Scenes.Make("Hall").transform), "keyName", "gascan", "activateTextID",
                "generator_activate", "wrongItemTextID", "generator_wrong_item", "startupClip", Scenes.Clip("startup", 1f),
                "loopClip", Scenes.Clip("loop"));
            bulb = Lamp(Mesh(Scenes.Make("Fitting")).gameObject);
            bulb.color = Color.yellow;
            bulb.gameObject.AddComponent<ToggleLightShader>();
            wall = Add<LightSwitch>(Prop(5f), "requiresGenerator", true, "generator", gen, "lights", new[] { bulb },
                "descriptionTextID", "light_switch_no_power");
            chain = Mesh(Scenes.Make("String Lights"));
            Add<ToggleStringLights>(chain.gameObject, "myLight", bulb, "emissiveMat", Mat("lit"), "regularMat", Mat("unlit"));
            GameObject table = Prop(10f), music = Prop(15f), hanging = Scenes.Make("Hall Lamp");
            Lamp(table);
            Add<ToggleLampshadeShader>(Mesh(Scenes.Make("Shade", table.transform)).gameObject, "litColor", Color.white);
            lamp = Add<TableLamp>(table, "requiresGenerator", true, "generator", gen, "descriptionTextID", "table_lamp_no_power");
            // The record player's source is set to play on awake and loop, yet it is checked as
            // silent until the generator runs.
            music.GetComponent<AudioSource>().playOnAwake = music.GetComponent<AudioSource>().loop = true;
            record = Add<RecordPlayer>(music, "generator", gen);
            Sound(hanging);
            Lamp(hanging);
            hallLamp = Add<CHGeneratorLamp>(hanging, "generator", gen);
            note = Add<Note>(Prop(20f));
            // Ties the note to the generator; the note is checked as readable right after the
            // generator starts.
            Add<CHGeneratorAndNotes>(hanging, "generator", gen, "notes", new[] { note });
        });
        Give("shovel", "gascan");
        // Before power, the switch and the lamp give their no-power text, while the record player
        // gives null.
        Assert.Equal(new[] { S("light_switch_no_power"), S("table_lamp_no_power"), null }, new[] { Ask(wall), Ask(lamp), Ask(record) });
        Assert.False(bulb.enabled || lamp.light.enabled || record.audioSource.isPlaying);
        Assert.Equal(S("generator_wrong_item"), Use(gen, "shovel"));
        Assert.False(gen.active);
        Assert.Equal(S("generator_activate"), Use(gen, "gascan"));
        // The gas can is used up; the shovel, refused by the generator, stays in the inventory.
        Assert.Equal("shovel", gc.pc.inventory.inventory.Single().name);
        Assert.Equal("startup", gen.audio.oneShots.Single().clip.name);
        // The hall lamp is still dark right after starting and only lights once the startup clip
        // has run.
        Assert.True(gen.active && note.isReadable && !hallLamp.light.enabled);
        Run(1.1f);
        Assert.True(hallLamp.light.enabled && hallLamp.audioSource.isPlaying && record.audioSource.isPlaying);
        Assert.True(gen.audio.isPlaying && gen.audio.clip.name == "loop");
        // With power, asking the record player stops its music while the switch and the lamp turn
        // their lights on.
        Ask(record);
        Ask(wall);
        Ask(lamp);
        Assert.True(bulb.enabled && lamp.light.enabled && !record.audioSource.isPlaying);
        // The lit emission matches each light: yellow for the bulb, white for the lampshade.
        Assert.Equal(new[] { Color.yellow, Color.white }, new Component[] { bulb, lamp.lampShade }.Select(Emission));
        Assert.StartsWith("lit", chain.material.name);
        // A second use of the switch turns the bulb off again: black emission and the unlit
        // material on the string lights.
        Ask(wall);
        Assert.True(Emission(bulb) == Color.black && chain.material.name.StartsWith("unlit"));
    }

    /// <summary>The eleven decks, a second of the first making twelve tapes, and the set each shows.</summary>
    static readonly (Type type, string set)[] Decks =
    {
        (typeof(VO_CommunityHall), "communityhall"), (typeof(VO_FarmShed), "farmshed"),
        (typeof(VO_AndrewsTrailer), "andrewstrailer"), (typeof(VO_School), "school"), (typeof(VO_Rectory), "rectory1f"),
        (typeof(VO_LeonardsTrailer), "leonardstrailer"), (typeof(VO_LiliansTrailer), "peytonstrailer"),
        (typeof(VO_CleansingRoom), "cleansingroom"), (typeof(VO_Mines), "mines"), (typeof(VO_Chapel), "chapel"),
        (typeof(VO_Bunker), "bunker"), (typeof(VO_CommunityHall), "communityhall"),
    };

    /// <summary>A deck with every light, prop, sound, material, profile and door it names.</summary>
    static MonoBehaviour Deck(Type type, float x)
    {
        // Each public field is filled by its type, with GameObjects made inactive and doors
        // locked, so AssertDeck can see what the deck changes; other field types keep what the
        // component set.
        GameObject go = Prop(x);
        Mesh(go, "emissive");
        MonoBehaviour deck = (MonoBehaviour)Add(go, type);
        foreach (FieldInfo f in type.GetFields())
        {
            Type t = f.FieldType;
            // A Light[] field gets two lamps, the second made with false, which AssertDeck expects
            // to stay off.
            object v = t == typeof(Light) ? Lamp(go)
                : t == typeof(Light[]) ? new[] { Lamp(go), Lamp(go, false) }
                : t == typeof(GameObject) ? Scenes.Make(f.Name, go.transform)
                : t == typeof(MeshRenderer) ? Mesh(Scenes.Make(f.Name, go.transform))
                : t == typeof(AudioSource) ? go.GetComponent<AudioSource>()
                : t == typeof(Material) ? Mat(f.Name)
                : t == typeof(PostProcessingProfile) ? new PostProcessingProfile { name = f.Name }
                : t == typeof(Door) ? Add<Door>(Point(0f, 0f, 0f, go.transform).gameObject)
                : (object)null;
            (v as GameObject)?.SetActive(false);
            (v as Door)?.LockDoor();
            if (v != null)
                f.SetValue(deck, v);
        }
        return deck;
    }

    /// <summary>What a deck switches for its clip, during it or after it.</summary>
    static void AssertDeck(MonoBehaviour deck, bool playing)
    {
        foreach (FieldInfo f in deck.GetType().GetFields())
        {
            object v = f.GetValue(deck);
            // spotlight, tvLight and buttonLight are lit during the clip; every other single light
            // is the reverse.
            bool on = f.Name == "spotlight" || f.Name == "tvLight" || f.Name == "buttonLight" ? playing : !playing;
            if (v is Light l)
                Assert.True(on == l.enabled, f.Name);
            if (v is Light[] near)
                Assert.Equal(new[] { !playing, false }, near.Select(x => x.enabled));
            if (v is GameObject || v is MeshRenderer)
                Assert.Equal(playing, (v as GameObject)?.activeSelf ?? ((MeshRenderer)v).enabled);
        }
        // During a clip the camera uses the during_vo profile and the player is held in
        // NoInteract.
        Assert.Equal(playing ? "during_vo" : "regular", gc.pc.playerCamera.GetComponent<PostProcessingBehaviour>().profile.name);
        Assert.Equal(playing, gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.NoInteract);
    }

    [Fact]
    public void J17_EachTapePlaysOnceWithItsSubtitlesAndIsSaved()
    {
        // Running is set before the game starts so the tape achievements can be stored.
        SteamClientStandIn.Running = true;
        List<MonoBehaviour> decks = new List<MonoBehaviour>();
        // The twelve decks stand 6 units apart along x.
        StartWith(() => decks.AddRange(Decks.Select((d, i) => Deck(d.type, 6f * i))));
        for (int i = 0; i < decks.Count; i++)
        {
            // Each deck in another language, so each shows that language's file.
            OptionsManager.Language language = gc.options.currentLanguage = (OptionsManager.Language)(i % 5);
            Ask(decks[i]);
            Run(0.6f);
            AssertDeck(decks[i], true);
            // The subtitle ends with the deck's set name and the language in parentheses, such as
            // "communityhall, English)".
            Assert.EndsWith(Decks[i].set + ", " + language + ")", Subtitle);
            // Achievements follow the tape count: the fourth tape (i = 3) stores 4, the eighth
            // stores 8, the twelfth stores ALL.
            Assert.Equal(new[] { i >= 3, i >= 7, i >= 11 },
                new[] { "4", "8", "ALL" }.Select(n => SteamClientStandIn.IsStored("ACH_COLLECT_" + n + "_TAPES")));
            // The checks fall at 0.6, 1.5 and 2.2 seconds: twice during the clip and once after it
            // ends.
            Run(0.9f);
            AssertDeck(decks[i], true);
            Run(0.7f);
            AssertDeck(decks[i], false);
            Assert.Equal("", Subtitle);
            // The save file holds the count after every tape.
            Assert.Equal(i + 1, ES2.Load<int>(gc.save.saveFileName + "?tag=foundTapes"));
            // Asking a played deck again does not add to the count.
            Ask(decks[i]);
            Assert.Equal(i + 1, gc.foundTapes);
        }
        // Playing the chapel deck unlocks its inner door, which Deck had locked.
        Assert.False(((VO_Chapel)decks[9]).chapelInnerDoor.IsLocked());

        Press("DebugQuickLoad");
        Run(0.2f);
        MonoBehaviour[] loaded = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.GetType().Name.StartsWith("VO_")).ToArray();
        Assert.Equal(12, loaded.Length);
        // After the quick load, all twelve decks come back with the button light off, as after
        // their clip.
        Assert.All(loaded, d => Assert.False(((Light)d.GetType().GetField("buttonLight").GetValue(d)).enabled));
    }

    [Fact]
    public void SubtitlesFollowTheirCuesTheLanguageAndTheOption()
    {
        StartNewGame();
        DialogueManager d = gc.dialogue;
        // Each set has its file in all five languages.
        foreach (FieldInfo f in typeof(DialogueManager).GetFields().Where(f => f.FieldType == typeof(TextAsset[])))
            Assert.Equal(5, ((TextAsset[])f.GetValue(d)).Count(a => a != null));
        // Cue 2 comes first in the text, a block without times sits between, and cue 1 uses a full
        // stop before its milliseconds and has two lines.
        d.DisplaySubtitles(new TextAsset("2\r\n00:00:01,000 --> 00:00:01,500\r\nsecond\r\n\r\nno time\r\n\r\n"
            + "1\r\n00:00:00.200 --> 00:00:00,600\r\nfirst\r\nline"));
        // Times add up to 0.1, 0.4, 0.9 and 1.2 s: empty before 0.2, cue 1 with its line break as
        // "\n" inside 0.2 to 0.6, empty between cues, then cue 2 inside 1.0 to 1.5.
        Assert.Equal(new[] { "", "first\nline", "", "second" }, new[] { 0.1f, 0.3f, 0.5f, 0.3f }.Select(t => { Run(t); return Subtitle; }));
        d.StopSubtitles();
        Assert.Equal("", Subtitle);
        // With subtitles off, a set that would show text leaves the subtitle empty.
        d.subtitlesEnabled = false;
        d.DisplaySubtitles(d.vo_ch_subtitles);
        Run(0.6f);
        Assert.Equal("", Subtitle);
    }

    [Fact]
    public void J18_TheCamcorderTapePlaysOnTheTvThroughTheVcr()
    {
        Camcorder camcorder = null;
        TV tv = null;
        VCR vcr = null;
        StartWith(() =>
        {
            camcorder = Add<Camcorder>(Prop(0f), "descriptionID", "camcorder_description", "getTapeTextID", "camcorder_get_tape");
            GameObject set = Prop(5f), noise = Scenes.Make("Static", set.transform), video = Scenes.Make("Video", set.transform);
            Lamp(set);
            Mesh(noise);
            Mesh(video).enabled = false;
            // The video clip is made with 3 as its second argument.
            video.AddComponent<VideoPlayer>().clip = new VideoClip("tape", 3);
            tv = Add<TV>(set, "tvStatic", noise, "videoPlayback", video, "interactSound", Scenes.Clip("click"));
            vcr = Add<VCR>(Prop(10f), "tv", tv, "wrongItemTextID", "vcr_wrong_item");
        });
        // The first look at the camcorder gives the tape, the second only its description.
        Assert.Equal(new[] { S("camcorder_get_tape"), S("camcorder_description") }, new[] { Ask(camcorder), Ask(camcorder) });
        Assert.Equal("vhs_tape", gc.pc.inventory.inventory.Single().name);
        MeshRenderer noise = tv.tvStatic.GetComponent<MeshRenderer>(), video = tv.videoPlayback.GetComponent<MeshRenderer>();
        // Switched on alone the TV shows its light and static, and switched off it shows neither.
        Ask(tv);
        Assert.True(tv.active && tv.light.enabled && noise.enabled);
        Ask(tv);
        Assert.False(tv.active || tv.light.enabled || noise.enabled);
        Give("shovel");
        Assert.Equal(S("vcr_wrong_item"), Use(vcr, "shovel"));
        Assert.False(tv.active || vcr.currentlyPlaying);
        Use(vcr, "vhs_tape");
        Assert.Equal("shovel", gc.pc.inventory.inventory.Single().name);
        // The tape is used up and the VCR's collider is off while it plays, so it can't be used
        // again mid-tape.
        Assert.True(tv.active && noise.enabled && !video.enabled && !vcr.GetComponent<Collider>().enabled);
        Run(1.8f);
        // After 1.8 s the video has replaced the static, with the rectory2f subtitle set in
        // English.
        Assert.True(video.enabled && !noise.enabled && tv.videoPlayback.GetComponent<VideoPlayer>().isPlaying);
        Assert.Equal("(placeholder line: rectory2f, English)", Subtitle);
        Run(2.4f);
        // At 4.2 s the tape has ended: static is back, the VCR is marked watched and its collider
        // is on again.
        Assert.True(noise.enabled && !video.enabled && vcr.hasBeenWatched && vcr.GetComponent<Collider>().enabled);
    }
}

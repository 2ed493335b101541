/*
 * Exercises notes, batteries and the flashlight, the map, tutorial prompts and control glyph
 * prompts in the compound. StartCompound builds the toast, note and prompt prefabs before the
 * test's objects, which Thing and MakeNote read from instance fields. Objects are placed 1.5 m
 * from the start at a yaw, so Look turns the player to them. Tests press actions, step frames and
 * read UI texts. Several of them quick-save, then check through ES2 tags that read flags, pickups
 * and finished prompts persist.
 */
using System;
using Rewired;
using Rewired.Demos;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerStateManager;

public class NoteMapTests : GameTest
{
    /// <summary>Counts the calls of the method a note names for its first read.</summary>
    public class ReadCounter : MonoBehaviour
    {
        /// <summary>
        /// How many times Count has run. J13 expects 1 after several reads.
        /// </summary>
        public int reads;

        /// <summary>
        /// Private and never called here, so it is reached only through the method name the note
        /// holds in methodToTrigger.
        /// </summary>
        void Count()
        {
            reads++;
        }
    }

    /// <summary>
    /// Instance fields, reset for each test's scene by StartCompound. Thing and MakeNote need them
    /// set first.
    /// </summary>
    GameObject toastUI, noteUI, promptUI;

    /// <summary>Starts in the compound with the prefabs and the given objects, strings loaded.</summary>
    void StartCompound(Action objects)
    {
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            toastUI = Scenes.ToastPrefab();
            noteUI = Scenes.NotePrefab();
            promptUI = Scenes.TutorialPromptPrefab();
            objects();
        });
        Host.StartIn("compound");
        Run(0.2f);
    }

    GameObject Thing(string name, float yaw)
    {
        GameObject go = Scenes.Make(name);
        // The same ring as elsewhere: yaw 0 puts the object at (0, 1.6, 1.5), yaw 90 at (1.5, 1.6,
        // 0).
        go.transform.position = new Vector3(0f, 1.6f, 0f) + Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, 0f, 1.5f);
        go.AddComponent<BoxCollider>();
        Mesh(go);
        go.AddComponent<Toast>().toastUI = toastUI;
        return go;
    }

    /// <summary>A note whose pages are added last page first.</summary>
    Note MakeNote(string name, float yaw, string method, params string[] pageIds)
    {
        GameObject go = Thing(name, yaw);
        go.AddComponent<AudioSource>().playOnAwake = false;
        // With three ids, page 3 gets pageIds[2] and is added first, then page 2, then page 1.
        // Reading in order therefore shows that the note sorts by pageNum, not by component order.
        for (int i = pageIds.Length; i >= 1; i--)
        {
            NotePage page = go.AddComponent<NotePage>();
            page.pageNum = i;
            page.textID = pageIds[i - 1];
        }
        Note note = go.AddComponent<Note>();
        note.displayNameID = "note_name";
        note.unreadableTextID = "note_unreadable";
        note.noteUI = noteUI;
        note.methodToTrigger = method;
        return note;
    }

    /// <summary>The note that gives the map on its first read.</summary>
    Note MapNote(params string[] pageIds)
    {
        Note note = MakeNote("Map Note", 0f, "ObtainMap", pageIds);
        // The map pickup sits on the note. J15 expects the note's method "ObtainMap" to mark the
        // map obtained on the first read.
        MapPickup pickup = note.gameObject.AddComponent<MapPickup>();
        pickup.itemName = "Map";
        pickup.descriptionID = "map_pickup_description";
        return note;
    }

    FlashlightBatteries MakeBatteries(float yaw)
    {
        FlashlightBatteries b = Thing("Batteries", yaw).AddComponent<FlashlightBatteries>();
        b.displayNameID = "batteries_name";
        b.pickupTextID = "batteries_pickup";
        return b;
    }

    static void Look(float yaw)
    {
        // Sets the yaw directly and steps one frame so the highlight updates.
        gc.pc.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        Frame();
    }

    static PlayerState State => gc.pc.state.GetCurrentState();

    static string Child(Component c, string name)
    {
        // Text of the named direct child. Throws if the child is missing.
        return c.transform.Find(name).GetComponent<Text>().text;
    }

    static void At(float x, float y, Graphic g)
    {
        // Compared to three decimal places, to allow for float rounding in the layout.
        Assert.Equal(x, g.rectTransform.anchoredPosition.x, 3);
        Assert.Equal(y, g.rectTransform.anchoredPosition.y, 3);
    }

    static bool Saved(string tag)
    {
        // Reads a bool saved under the given tag in the save file, such as "note_name_hasBeenRead"
        // after a quick save.
        return ES2.Load<bool>("savegame.txt?tag=" + tag);
    }

    [Fact]
    public void J13_ReadsANoteInPageOrderByItsLight()
    {
        Note note = null;
        Light lamp = null;
        StartCompound(() =>
        {
            note = MakeNote("Letter", 0f, "Count", "note_page_1", "note_page_2", "note_page_3");
            note.gameObject.AddComponent<ReadCounter>();
            note.needsLightToRead = true;
            lamp = Scenes.Make("Lamp").AddComponent<Light>();
            lamp.enabled = false;
            note.nearestLight = lamp;
        });
        Flashlight flashlight = gc.pc.flashlight;
        ReadCounter counter = note.GetComponent<ReadCounter>();

        // The note sits at yaw 0, straight ahead, so Interact needs no aiming. With the lamp off
        // the first try shows the unreadable toast and no note UI.
        Press("Interact");
        Assert.Equal("It's too dark to read this.", Find<UIToast>().GetComponentInChildren<Text>().text);
        Assert.Null(Find<UINote>());
        Press("Interact");

        lamp.enabled = true;
        Press("Interact");
        UINote ui = Find<UINote>();
        Assert.Equal("The supplies arrived late again this week." + Environment.NewLine + "We will have to make do.",
            Child(ui, "Note Text"));
        // Page markers: no "<" on the first page and no ">" on the last, with spaces keeping the
        // width.
        Assert.Equal("  1 / 3 >", Child(ui, "Page Text"));
        // Reading switches the flashlight on and holds input.
        Assert.True(flashlight.active);
        Assert.Equal(PlayerState.NoInput, State);
        Assert.Equal(1, counter.reads);
        Press("Next Page");
        Assert.Equal("Nobody is to go past the fence after dark.", Child(ui, "Note Text"));
        Assert.Equal("< 2 / 3 >", Child(ui, "Page Text"));
        Press("Next Page");
        Assert.Equal("If you are reading this, keep the lights on.", Child(ui, "Note Text"));
        Assert.Equal("< 3 / 3  ", Child(ui, "Page Text"));
        // Next on the last page closes the note and switches off the flashlight it turned on.
        Press("Next Page");
        Assert.Null(Find<UINote>());
        Assert.False(flashlight.active);
        Assert.Equal(PlayerState.Normal, State);

        // Back past the first page closes too; the method ran on the first read only.
        Press("Interact");
        Press("Previous Page");
        Assert.Null(Find<UINote>());
        Assert.Equal(1, counter.reads);

        // A light already on stays on after reading; Interact closes the note.
        flashlight.hasBatteries = true;
        // With the lamp off and the flashlight already on, the note reads by the flashlight, and
        // closing the note leaves it on.
        lamp.enabled = false;
        Press("Flashlight");
        Press("Interact");
        Assert.NotNull(Find<UINote>());
        Press("Interact");
        Assert.Null(Find<UINote>());
        Assert.True(flashlight.active);

        // The quick save writes the read flag under the note's display id.
        Press("DebugQuickSave");
        Assert.True(Saved("note_name_hasBeenRead"));
    }

    [Fact]
    public void J14_BatteriesPowerTheFlashlightUntilTheBunker()
    {
        SteamClientStandIn.Running = true;
        StartCompound(() => MakeBatteries(0f));
        Flashlight flashlight = gc.pc.flashlight;

        // Without batteries the button does nothing.
        Press("Flashlight");
        Assert.False(flashlight.active);
        Press("Interact");
        Assert.True(flashlight.hasBatteries);
        Assert.Equal("You found batteries. Your flashlight works now.", Find<UIToast>().GetComponentInChildren<Text>().text);
        Assert.True(SteamClientStandIn.IsStored("ACH_FLASHLIGHT"));
        Press("Interact");

        Press("Flashlight");
        Assert.True(flashlight.active);
        Press("Flashlight");
        Assert.False(flashlight.active);
        // Leaves the flashlight on before the bunker.
        Press("Flashlight");

        GameObject bunker = Scenes.Make("Bunker Trigger");
        bunker.transform.position = new Vector3(0f, 1f, 10f);
        bunker.AddComponent<BoxCollider>().isTrigger = true;
        bunker.AddComponent<DisableFlashlightTrigger>().flashlight = flashlight;
        // A fixed seed makes the flicker pattern the same on every run.
        UnityEngine.Random.InitState(7);
        gc.pc.transform.position = bunker.transform.position;
        int flickers = 0;
        // Counts on/off changes over 200 frames inside the trigger. More than two changes means it
        // flickered before going dark, and after that the button no longer turns it on.
        for (int i = 0; i < 200; i++)
        {
            bool was = flashlight.active;
            Frame();
            flickers += flashlight.active != was ? 1 : 0;
        }
        Assert.True(flickers > 2);
        Assert.False(flashlight.active);
        Assert.True(flashlight.disabledInBunker);
        Press("Flashlight");
        Assert.False(flashlight.active);
    }

    [Fact]
    public void J15_MapFromItsNoteZoomsPansAndPlacesItsTags()
    {
        UIMapTag tag = null;
        UIMapBG bg = null;
        StartCompound(() =>
        {
            MapNote("note_page_1");
            Transform labels = Scenes.MakeCanvas("Map Labels").transform;
            tag = Scenes.Make("School Tag").AddComponent<UIMapTag>();
            tag.transform.position = new Vector3(160f, 0f, 135f);
            tag.text = Scenes.MakeText("School Label", labels);
            tag.mapStringID = "map_school";
            tag.minVisibleThreshold = 170f;
            tag.maxVisibleThreshold = 180f;
            bg = Scenes.Make("Barn BG").AddComponent<UIMapBG>();
            bg.transform.position = new Vector3(75f, 0f, 50f);
            bg.image = Scenes.MakeImage("Barn Image", labels);
            bg.minVisibleThreshold = 185f;
            bg.maxVisibleThreshold = 190f;
        });
        UIMap map = Find<UIMap>();
        MapCamera mapCamera = Find<MapCamera>();
        Camera cam = mapCamera.GetComponent<Camera>();
        // Aspect 1 and a 400×300 map rect fix the numbers the position asserts depend on.
        cam.aspect = 1f;
        RectTransform mapRect = map.GetComponent<RectTransform>();
        mapRect.sizeDelta = new Vector2(400f, 300f);

        // Before the map note is read the Map button does nothing.
        Press("Map");
        Assert.False(map.active);
        Press("Interact");
        Assert.True(map.obtained);
        Press("Interact");

        Press("Map");
        Assert.True(map.active);
        Assert.True(map.GetComponent<Image>().enabled);
        Assert.Equal(PlayerState.NoInput, State);
        // The map opens at size 170, inside the tag's 170–180 range. The label shows, and the barn
        // image, visible only from 185 to 190, does not.
        Assert.Equal(170f, cam.orthographicSize);
        Assert.True(tag.text.enabled);
        Assert.Equal("School", tag.text.text);
        At(100f, 75f, tag.text);
        Assert.False(bg.image.enabled);

        // Zooming out to 190 takes the rect scale to 1, hides the tag and shows the barn image.
        // Zooming back to 170 gives scale 3.
        InputHost.SetAxis("Map Zoom", 5f);
        Frame();
        Assert.Equal(190f, cam.orthographicSize);
        Assert.Equal(1f, mapRect.localScale.x);
        Assert.False(tag.text.enabled);
        Assert.True(bg.image.enabled);
        At(0f, 0f, bg.image);
        InputHost.SetAxis("Map Zoom", -5f);
        // In the same frame as the zoom back, the move axes pan the map camera to (375, 100, 50).
        InputHost.SetAxis("Move Horizontal", 100f);
        InputHost.SetAxis("Move Vertical", -100f);
        Frame();
        Assert.Equal(170f, cam.orthographicSize);
        Assert.Equal(3f, mapRect.localScale.x);
        Assert.Equal(new Vector3(375f, 100f, 50f), mapCamera.transform.position);

        Press("Map");
        Assert.False(map.active);
        Assert.False(tag.text.enabled);
        Assert.Equal(PlayerState.Normal, State);
        // Back and Interact also close the map.
        Press("Map");
        Press("Back");
        Assert.False(map.active);
        Press("Map");
        Press("Interact");
        Assert.False(map.active);
    }

    // The five prompt scripts share these fields but no base type.
    T Tutorial<T>(string textID, string action) where T : Component
    {
        GameObject go = Scenes.Make(typeof(T).Name);
        T t = go.AddComponent<T>();
        // dynamic binds the field names at run time. A misspelled name, or a type without the
        // field, fails only when this line runs.
        dynamic d = t;
        d.tutorialTextID = textID;
        d.action = action;
        d.promptUI = promptUI;
        return t;
    }

    static ShowControllerGlyphs ShownPrompt()
    {
        UITutorialPrompt p = Find<UITutorialPrompt>();
        // Null when no prompt is shown, otherwise the glyph script inside it.
        return p == null ? null : p.GetComponentInChildren<ShowControllerGlyphs>();
    }

    static void AssertHeld(string text, string key)
    {
        // 0.1 s gives the prompt time to appear. It must sit under "UI Canvas", show the text and
        // key, and hold input.
        Run(0.1f);
        ShowControllerGlyphs g = ShownPrompt();
        Assert.Same(GameObject.Find("UI Canvas").transform, Find<UITutorialPrompt>().transform.parent);
        Assert.Equal(text, g.actionText.text);
        Assert.Equal(key, g.keyText.text);
        Assert.Equal(PlayerState.NoInput, State);
    }

    static void AssertGoesOn(string action)
    {
        Press(action);
        Assert.Null(Find<UITutorialPrompt>());
        Assert.Equal(PlayerState.Normal, State);
    }

    GameObject useItemArea;

    void Tutorials()
    {
        // Objects go at yaw 90 (batteries), 180 (wirecutters) and 270 (letter). The letter's empty
        // method name triggers no read method.
        FlashlightBatteries batteries = MakeBatteries(90f);
        InventoryItemPickup cutters = Thing("Wirecutters", 180f).AddComponent<InventoryItemPickup>();
        cutters.itemName = "wirecutters";
        cutters.displayNameID = "item_wirecutters_name";
        cutters.descriptionID = "item_wirecutters_description";
        Note note = MakeNote("Letter", 270f, "", "note_page_2");
        Tutorial<TutorialPromptInteract>("tutorial_interact", "Interact").isActive = true;
        TutorialPromptFlashlight flashlight = Tutorial<TutorialPromptFlashlight>("tutorial_flashlight", "Flashlight");
        flashlight.isActive = true;
        flashlight.batteries = batteries;
        TutorialPromptInventory inventory = Tutorial<TutorialPromptInventory>("tutorial_inventory", "Inventory");
        // The inventory and map prompts start inactive. The tests expect them only after the
        // wirecutters or the letter.
        Tutorial<TutorialPromptMap>("tutorial_map", "Map").note = note;
        TutorialPromptUseItem useItem = Tutorial<TutorialPromptUseItem>("tutorial_use_item", "Interact");
        useItem.isActive = true;
        // The use-item trigger sits 20 m behind the start. Its prevTutorial links it to the
        // inventory prompt.
        useItem.prevTutorial = inventory;
        useItemArea = useItem.gameObject;
        useItemArea.transform.position = new Vector3(0f, 1f, -20f);
        useItemArea.AddComponent<BoxCollider>().isTrigger = true;
    }

    [Fact]
    public void J27_TutorialPromptsShowHoldInputAndGoOnTheirButtons()
    {
        StartCompound(Tutorials);
        // Nothing shows until the player looks at something.
        Assert.Null(ShownPrompt());

        Look(90f);
        AssertHeld("Look at something and press this to examine or use it.", "E");
        AssertGoesOn("Interact");

        // The first Interact picks up the batteries and the second dismisses their toast, after
        // which the flashlight prompt appears.
        Press("Interact");
        Press("Interact");
        AssertHeld("Press this to switch your flashlight on or off.", "F");
        AssertGoesOn("Flashlight");

        // Taking the wirecutters brings up the inventory prompt. The Inventory press dismisses it
        // without opening the inventory.
        Look(180f);
        Press("Interact");
        AssertHeld("Press this to look through what you are carrying.", "Tab");
        AssertGoesOn("Inventory");
        Assert.False(Find<UIInventory>().active);

        // Continue with the wirecutters still carried: the inventory prompt stays done.
        Press("DebugQuickSave");
        Press("DebugQuickLoad");
        Run(0.2f);
        Assert.Null(ShownPrompt());

        // Entering the trigger shows the use-item prompt.
        gc.pc.transform.position = useItemArea.transform.position;
        AssertHeld("Choose an item from your inventory and press this to use it.", "E");
        AssertGoesOn("Inventory");

        gc.pc.transform.position = new Vector3(0f, 1f, 0f);
        Look(270f);
        // The letter shows no prompt while it is open. The map prompt follows the Interact that
        // closes it.
        Press("Interact");
        Assert.Null(ShownPrompt());
        Press("Interact");
        AssertHeld("You have a map now. Press this to open it.", "M");
        AssertGoesOn("Map");

        Press("DebugQuickSave");
        // After the save, each finished prompt is stored as inactive.
        foreach (string name in new[] { "Interact", "Flashlight", "Map", "UseItem" })
            Assert.False(Saved("Tutorial" + name + "Prompt_active"));
    }

    [Fact]
    public void J30_ControlPromptsShowKeyOrGlyphWhileDisplayed()
    {
        // Both actions are declared before StartCompound. Map carries a joystick element, and
        // Examine carries only a mouse button.
        InputHost.DeclareAction("Map", null, null, "Button Y");
        InputHost.DeclareAction("Examine", "Mouse Left Button");
        StartCompound(() => { });
        UIMap map = Find<UIMap>();
        // An action bound only to a mouse button shows that button's name.
        ShowControllerGlyphs click = Scenes.MakePrompt("Prompt Examine", map.transform, "Examine");
        click.displayed = true;
        ShowControllerGlyphs zoom = map.controlPrompts[0].GetComponent<ShowControllerGlyphs>();
        ShowControllerGlyphs close = map.controlPrompts[1].GetComponent<ShowControllerGlyphs>();
        ShowControllerGlyphsOld old = Scenes.Make("IMGUI Prompt").AddComponent<ShowControllerGlyphsOld>();
        old.showGlyphHelpForAction = "Map";
        map.obtained = true;

        Press("Map");
        Frame();
        // With keyboard input the prompt shows the key on its background and hides the glyph
        // image, and the IMGUI prompt draws nothing.
        Assert.True(close.actionText.enabled && close.keyText.enabled && close.bg.enabled);
        Assert.False(close.image.enabled);
        Assert.Equal("M", close.keyText.text);
        Assert.Equal("Mouse Wheel", zoom.keyText.text);
        Assert.Equal("Mouse Left Button", click.keyText.text);
        Assert.Empty(GUI.drawn);

        // A joystick swaps in the glyph image, and the IMGUI prompt draws its label and a texture.
        InputHost.SetLastActiveController(ControllerType.Joystick);
        Frame();
        Assert.True(close.image.enabled && close.actionText.enabled);
        Assert.NotNull(close.image.sprite);
        Assert.False(close.keyText.enabled || close.bg.enabled);
        Assert.Contains("Label: Map", GUI.drawn);
        Assert.Contains(GUI.drawn, d => d.StartsWith("DrawTexture"));

        // A mouse user sees the keyboard key.
        InputHost.SetLastActiveController(ControllerType.Mouse);
        Frame();
        Assert.True(close.bg.enabled && close.keyText.enabled && !close.image.enabled);

        // Closing the map hides every part of its prompts.
        Press("Map");
        Frame();
        foreach (ShowControllerGlyphs g in new[] { zoom, close })
            Assert.False(g.image.enabled || g.keyText.enabled || g.bg.enabled || g.actionText.enabled);
    }

    [Fact]
    public void BatteriesLightNotesAndMouseTurnPages_SavedStateComesBack()
    {
        StartCompound(() =>
        {
            MapNote("note_page_1", "note_page_2").needsLightToRead = true;
            MakeBatteries(90f);
        });
        Flashlight flashlight = gc.pc.flashlight;
        // Batteries at yaw 90: Interact takes them and the next press dismisses their toast.
        Look(90f);
        Press("Interact");
        Press("Interact");

        // With batteries a note needing light reads in the dark; the light the note turned on
        // holds against the button while reading, and goes off after.
        Look(0f);
        Press("Interact");
        Assert.True(flashlight.active);
        Press("Flashlight");
        Assert.True(flashlight.active);
        // The left mouse button turns forward one page and the right one turns back.
        Input.PressMouseButton(0);
        Frame();
        Input.ReleaseMouseButton(0);
        Assert.Equal("< 2 / 2  ", Child(Find<UINote>(), "Page Text"));
        Input.PressMouseButton(1);
        Frame();
        Input.ReleaseMouseButton(1);
        Assert.Equal("  1 / 2 >", Child(Find<UINote>(), "Page Text"));
        Press("Interact");
        Assert.False(flashlight.active);

        // The button works while a tape plays (NoInteract).
        gc.pc.state.ChangePlayerState(PlayerState.NoInteract);
        Press("Flashlight");
        Assert.True(flashlight.active);
        gc.pc.state.ChangePlayerState(PlayerState.Normal);

        // After save and load, the batteries, the map, the read flag and the disabled colliders
        // all come back.
        Press("DebugQuickSave");
        Press("DebugQuickLoad");
        Run(0.2f);
        Note loaded = Find<Note>();
        Assert.True(gc.pc.flashlight.hasBatteries);
        Assert.True(Find<UIMap>().obtained);
        Assert.True(loaded.hasBeenRead);
        Assert.False(loaded.GetComponent<Collider>().enabled);
        Assert.False(Find<FlashlightBatteries>().GetComponent<Collider>().enabled);
    }

    [Fact]
    public void TutorialPromptsWaitForTheirConditionsAndStayGoneAfterALoad()
    {
        StartCompound(Tutorials);
        // Passing through the use-item area first and then pressing Interact toward empty space
        // shows no prompt.
        gc.pc.transform.position = useItemArea.transform.position;
        Run(0.2f);
        gc.pc.transform.position = new Vector3(0f, 1f, 0f);
        Press("Interact");
        Frame();
        Assert.Null(ShownPrompt());

        Look(270f);
        // Looking at the letter brings the interact prompt, since that prompt has not run yet.
        AssertGoesOn("Interact");
        // Reading the letter and closing it brings the map prompt.
        Press("Interact");
        Press("Interact");
        Run(0.1f);
        AssertGoesOn("Map");
        Press("Interact");
        Press("Interact");
        Run(0.1f);
        Assert.Null(ShownPrompt());

        // After the load, finished prompts stay gone, even when the player looks at and reads the
        // letter again.
        Press("DebugQuickSave");
        Press("DebugQuickLoad");
        Run(0.2f);
        Look(270f);
        Run(0.1f);
        Assert.Null(ShownPrompt());
        Press("Interact");
        Press("Interact");
        Run(0.1f);
        Assert.Null(ShownPrompt());
    }
}

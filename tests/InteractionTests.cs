/*
 * Drives the player through the compound's interactions end to end. Each test registers a compound
 * scene whose callback builds its objects, starts in it, turns the player with LookAt and sends
 * input actions. It then asserts on toast texts, inventory and padlock UI, door motion and the
 * player state. Builders such as Thing, MakeDoor, Examinable, Pickup and MakePadlock all read the
 * static toastUI, so they work only inside the StartCompound callback, after the toast prefab
 * exists. Objects sit on a 1.5 m ring round the player's start, picked by yaw, so turning to an
 * object's yaw aims at it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = PlayerStateManager.PlayerState;

public class InteractionTests : GameTest
{
    /// <summary>
    /// Static, so every test in the class shares it. StartCompound reassigns it each time the scene
    /// is built, and the builders copy it into every Toast they add.
    /// </summary>
    static GameObject toastUI;

    /// <summary>
    /// Read fresh on every access, so each assert sees the state left by the last Frame or Run.
    /// </summary>
    static State PlayerState => gc.pc.state.GetCurrentState();

    /// <summary>
    /// Texts of every UIToast now in the scene, in the order FindObjectsOfType returns them. An
    /// empty array means every toast has been dismissed.
    /// </summary>
    static string[] Toasts() => Object.FindObjectsOfType<UIToast>().Select(t => t.GetComponentInChildren<Text>().text).ToArray();

    // Starts straight in the compound with the job's objects and the toast prefab added.
    static void StartCompound(System.Action objects)
    {
        // The prefab must be assigned before objects() runs, because the builders it calls copy
        // toastUI into each Toast they add.
        Host.RegisterScene("compound", () =>
        {
            Scenes.Compound();
            toastUI = Scenes.ToastPrefab();
            objects();
        });
        Host.StartIn("compound");
        // A tenth of a second lets the scene load and its Start methods run before the test acts.
        Run(0.1f);
    }

    // A point at eye height, yaw degrees round from the player's start.
    static Vector3 Spot(float yaw, float distance = 1.5f) => new Vector3(0f, 1.6f, 0f) + Quaternion.Euler(0f, yaw, 0f) * Vector3.forward * distance;

    /// <summary>
    /// Builds a 0.5 m box on the ring at the given yaw, with a mesh and a silent AudioSource.
    /// Passing toast as false leaves the Toast component off.
    /// </summary>
    static GameObject Thing(string name, float yaw, bool toast = true)
    {
        GameObject go = Scenes.Make(name);
        go.transform.position = Spot(yaw);
        go.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        Mesh(go);
        // playOnAwake is off, so the only sounds recorded on this source are the one-shots an
        // interaction plays, which the tests read.
        go.AddComponent<AudioSource>().playOnAwake = false;
        if (toast)
            go.AddComponent<Toast>().toastUI = toastUI;
        return go;
    }

    /// <summary>
    /// A 4 m trigger cube for area scripts. Enter teleports the player to its centre.
    /// </summary>
    static Transform TriggerBox(string name, Vector3 at)
    {
        BoxCollider box = Scenes.Make(name).AddComponent<BoxCollider>();
        box.transform.position = at;
        box.isTrigger = true;
        box.size = Vector3.one * 4f;
        return box.transform;
    }

    /// <summary>
    /// The start lies far from the trigger boxes placed 40 m out, so moving here leaves any area
    /// first.
    /// </summary>
    static readonly Vector3 start = new Vector3(0f, 1f, 0f);

    // Walks the player out to the start, then into the area.
    static void Enter(Transform area)
    {
        // Moving to the start first, then running, lets the trigger register an exit, so the next
        // move counts as a fresh entry. The second Run lets the entry handlers act before the test
        // asserts.
        gc.pc.transform.position = start;
        Run(0.1f);
        gc.pc.transform.position = area.position;
        Run(0.1f);
    }

    // Sets a serialized private field, as the scene file does.
    static void Set<T>(T target, string field, object value) =>
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    // A door panel on its hinge (the parent), facing the player's start.
    static T MakeDoor<T>(string name, float yaw, bool locked, float distance = 1.5f) where T : Door
    {
        // The hinge is the parent that rotates. It sits at the ring point shifted half a metre
        // along its own right axis, and the panel sits at local x −0.5, so the panel's centre
        // lands on Spot(yaw, distance). For yaw 0 the hinge is at (0.5, 1.6, 1.5) and the panel at
        // (0, 1.6, 1.5).
        Transform hinge = Scenes.Make(name + " Hinge").transform;
        hinge.rotation = Quaternion.Euler(0f, yaw, 0f);
        hinge.position = Spot(yaw, distance) + hinge.right * 0.5f;
        GameObject go = Scenes.Make(name, hinge);
        go.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
        go.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 0.1f);
        Mesh(go);
        go.AddComponent<AudioSource>().playOnAwake = false;
        go.AddComponent<Toast>().toastUI = toastUI;
        T door = go.AddComponent<T>();
        (door.displayNameID, door.lockedTextID) = ("door_name", "door_locked");
        (door.unlockingTextID, door.wrongItemTextID, door.keyName) = ("door_unlocking", "door_wrong_item", "key");
        // Opening and closing share one single-clip array.
        door.openSounds = door.closeSounds = new[] { Scenes.Clip("creak") };
        // Set<Door> is used rather than Set<T>, because reflection on a derived type does not
        // return private fields declared on its base class. The lookup therefore starts at Door
        // even for the trailer door type. With transitionTime 1 a full swing takes a second, which
        // is why the tests wait 1.1 s after each use.
        Set<Door>(door, "openAngle", 90f);
        Set<Door>(door, "transitionTime", 1f);
        Set<Door>(door, "locked", locked);
        return door;
    }

    static void LookAt(Component target)
    {
        // Yaw toward the target, ignoring height. Atan2(x, z) gives 0° straight ahead along +z and
        // 90° toward +x, so a Thing at yaw 90, at (1.5, 1.6, 0), turns the player to 90°.
        Vector3 d = target.transform.position - gc.pc.transform.position;
        gc.pc.transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
        // One frame lets the interact check pick up the newly highlighted object before any press.
        Frame();
    }

    static void Use(Component target)
    {
        LookAt(target);
        Press("Interact");
    }

    static void Give(params string[] items)
    {
        // Each item is added with the same string for its first two constructor arguments and true
        // for the third. The match in J10 passes false there and gets no slot.
        foreach (string item in items)
            gc.pc.inventory.AddToInventory(new InventoryItem(item, item, true, false, null));
    }

    // Needs light to examine: the flashlight or its own lamp, off at first.
    static ExaminableObject Examinable(string name, float yaw)
    {
        // The lamp starts off, so the first examine meets the unlit case. Tests reach the
        // description by switching requiredLight on or by using the flashlight.
        ExaminableObject e = Thing(name, yaw).AddComponent<ExaminableObject>();
        (e.displayNameID, e.descriptionTextID, e.unLitTextID) = ("examine_name", "examine_description", "examine_unlit");
        e.needsLightToExamine = true;
        e.requiredLight = Scenes.Make(name + " Lamp").AddComponent<Light>();
        e.requiredLight.enabled = false;
        return e;
    }

    [Fact]
    public void J9_ToastsShowExaminingTextAndHoldInputUntilDismissed()
    {
        // These locals are filled by the scene callback, which runs during StartCompound, so they
        // are set before the first Use.
        ExaminableObject crate = null;
        StuckDoor stuck = null;
        MainGate gate = null;
        TrailerSign sign = null;
        Transform bounds = null;
        StartCompound(() =>
        {
            crate = Examinable("Crate", 0f);
            stuck = Thing("Stuck Door", 90f).AddComponent<StuckDoor>();
            (stuck.displayNameID, stuck.stuckTextID) = ("stuck_door_name", "stuck_door_text");
            stuck.stuckSound = Scenes.Clip("stuck");
            gate = Thing("Main Gate", 180f).AddComponent<MainGate>();
            (gate.displayNameID, gate.mainDescriptionTextID) = ("main_gate_name", "main_gate_description");
            gate.needWayInTextID = "main_gate_need_way_in";
            DamagedFence f = gate.fence = Scenes.Make("Fence").AddComponent<DamagedFence>();
            (f.displayNameID, f.unCutTextID, f.cutTextID) = ("fence_name", "fence_uncut", "fence_cut");
            (f.usingWireCuttersTextID, f.wrongItemTextID) = ("fence_using_wirecutters", "fence_wrong_item");
            sign = Thing("Trailer Sign", 270f, false).AddComponent<TrailerSign>();
            sign.displayNameID = "trailer_sign_name";
            bounds = TriggerBox("Out Of Bounds", new Vector3(40f, 1f, 0f));
            bounds.gameObject.AddComponent<Toast>().toastUI = toastUI;
            bounds.gameObject.AddComponent<OutOfBoundsMessage>().messageID = "out_of_bounds";
        });

        // While a toast is up the player is held in NoInput. The Inventory press and a second of
        // running must neither open the inventory nor add a toast, and only Interact dismisses it.
        Use(crate);
        Assert.Equal(new[] { "It's too dark to make anything out." }, Toasts());
        Press("Inventory");
        Run(1f);
        Assert.False(Find<UIInventory>().active);
        Assert.Single(Toasts());
        Assert.Equal(State.NoInput, PlayerState);
        Press("Interact");
        Assert.Empty(Toasts());
        Assert.Equal(State.Normal, PlayerState);
        crate.requiredLight.enabled = true;
        Use(crate);
        Assert.Equal(new[] { "Nothing out of the ordinary." }, Toasts());
        Press("Interact");

        Use(stuck);
        Assert.Equal(new[] { "It's stuck fast. It won't budge." }, Toasts());
        // The stuck door plays its clip once at half volume. The assert reads the single recorded
        // one-shot.
        AudioSource.OneShot shot = stuck.GetComponent<AudioSource>().oneShots.Single();
        Assert.Equal((stuck.stuckSound, 0.5f), (shot.clip, shot.volumeScale));
        Press("Interact");

        Use(gate);
        Assert.Equal(new[] { "The main gate is chained shut. I need to find another way in." }, Toasts());
        Press("Interact");
        // Setting the fence's cut flag switches the gate to the shorter text, without the hint
        // about another way in.
        gate.fence.hasBeenCut = true;
        Use(gate);
        Assert.Equal(new[] { "The main gate is chained shut." }, Toasts());
        Press("Interact");

        // The sign's display name appears in the interact prompt, but Interact shows no toast and
        // leaves the player in Normal.
        LookAt(sign);
        Assert.Equal("Trailer Sign", Find<UIInteract>().interactText.text);
        Press("Interact");
        Assert.Empty(Toasts());
        Assert.Equal(State.Normal, PlayerState);

        // Once per entry: staying shows nothing more, coming back shows it again.
        string[] outOfBounds = { "There's nothing out there for me. I should turn back." };
        Enter(bounds);
        Assert.Equal(outOfBounds, Toasts());
        Press("Interact");
        // After the dismiss, a second spent inside the box must not raise the message again.
        Run(1f);
        Assert.Empty(Toasts());
        Enter(bounds);
        Assert.Equal(outOfBounds, Toasts());
    }

    /// <summary>
    /// Item ids are built from the item name, so "oilcan" gets "item_oilcan_name" and
    /// "item_oilcan_description".
    /// </summary>
    static InventoryItemPickup Pickup(string item, float yaw)
    {
        InventoryItemPickup p = Thing(item, yaw, false).AddComponent<InventoryItemPickup>();
        (p.itemName, p.displayNameID, p.descriptionID) = (item, "item_" + item + "_name", "item_" + item + "_description");
        return p;
    }

    [Fact]
    public void J10_PickupsFillTheInventoryWhichHandsTheSelectedItemOver()
    {
        InventoryItemPickup shovel = null, oilcan = null;
        ItemReceiver receiver = null;
        StartCompound(() =>
        {
            shovel = Pickup("shovel", 0f);
            oilcan = Pickup("oilcan", 90f);
            receiver = Thing("Receiver", 180f, false).AddComponent<ItemReceiver>();
        });
        PlayerInventory inventory = gc.pc.inventory;
        UIInventory ui = Find<UIInventory>();

        // With nothing carried the inventory still opens, shows the empty text and holds input.
        // Interact then closes it.
        Press("Inventory");
        Assert.Equal("You aren't carrying anything.", ui.descriptionText.text);
        Assert.Equal(State.NoInput, PlayerState);
        Press("Interact");
        Assert.False(ui.active);
        Assert.Equal(State.Normal, PlayerState);

        Use(shovel);
        Press("Interact");
        Run(0.4f);
        Use(oilcan);
        Run(0.4f);
        // The 0.4 s runs let each pickup finish. Items are listed in the order they were picked
        // up.
        Assert.Equal(new[] { "shovel", "oilcan" }, inventory.inventory.Select(i => i.name));
        Assert.Equal(2, gc.pc.GetComponent<AudioSource>().oneShots.Count(s => s.clip == inventory.pickupSFX));
        // Picked-up objects stay in the scene. Each is moved onto the player and its renderer is
        // turned off.
        foreach (InventoryItemPickup p in new[] { shovel, oilcan })
        {
            Assert.Equal(gc.pc.transform.position, p.transform.position);
            Assert.False(p.GetComponent<MeshRenderer>().enabled);
        }

        // Opening selects the last slot, here 1 (the oilcan), drawn at full scale while the other
        // slot is at half scale.
        Press("Inventory");
        Assert.Equal(1, ui.currentlySelectedSlot);
        Assert.Equal(1f, ui.transform.Find("Slot 1").localScale.x);
        Assert.Equal(0.5f, ui.transform.Find("Slot 0").localScale.x);
        Assert.Equal(new Vector2(-120f, 60f), ui.transform.Find("Slot 0").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal("A small can of machine oil.", ui.descriptionText.text);
        // Selection clamps. Next on the last slot stays at 1, and Previous moves to 0, showing the
        // shovel.
        Press("Next Inventory Item");
        Assert.Equal(1, ui.currentlySelectedSlot);
        Press("Previous Inventory Item");
        Assert.Equal("A rusty shovel. Still sturdy enough to dig with.", ui.descriptionText.text);
        // The scroll wheel also moves the selection: positive toward higher slots, negative toward
        // lower ones.
        InputHost.SetAxis("Mouse ScrollWheel", 1f);
        Frame();
        Assert.Equal(1, ui.currentlySelectedSlot);
        InputHost.SetAxis("Mouse ScrollWheel", -1f);
        Frame();
        Assert.Equal(0, ui.currentlySelectedSlot);
        // Closing destroys the slot objects, so the next open builds them again.
        Press("Inventory");
        Assert.False(ui.active);
        Assert.Null(ui.transform.Find("Slot 0"));
        Assert.Equal(State.Normal, PlayerState);

        // The receiver opens the inventory itself. Interact hands the selected item to
        // ReceiveInventoryItem and closes the inventory.
        Use(receiver);
        Assert.True(ui.active);
        Press("Previous Inventory Item");
        Press("Interact");
        Assert.Equal("shovel", receiver.received.name);
        Assert.False(ui.active);
        Assert.Equal(State.Normal, PlayerState);

        // Items listed but not yet obtained get no slot. With only those, Interact hands nothing over
        // and closes; beside obtained ones, the selection and the item handed over follow those.
        InventoryItem match = new InventoryItem("match", "A match.", false, false, null);
        // The real list is swapped out and later restored, so the carried shovel and oilcan
        // survive this part.
        List<InventoryItem> carried = inventory.inventory;
        inventory.inventory = new List<InventoryItem> { match };
        Use(receiver);
        Assert.Equal("You aren't carrying anything.", ui.descriptionText.text);
        Press("Interact");
        Assert.False(ui.active);
        Assert.Equal("shovel", receiver.received.name);
        inventory.inventory = carried;
        // Two unobtained matches in front must not shift the selection. Slot 1, counting only
        // obtained items, still shows the oilcan and hands it over.
        carried.InsertRange(0, new[] { match, match });
        Use(receiver);
        Assert.Equal(1, ui.currentlySelectedSlot);
        Assert.Equal("A small can of machine oil.", ui.descriptionText.text);
        Press("Interact");
        Assert.Equal("oilcan", receiver.received.name);
    }

    [Fact]
    public void J11_DoorsSwingAndLockedOnesTakeTheirKey()
    {
        Door door = null, locked = null, down = null;
        StartCompound(() =>
        {
            door = MakeDoor<Door>("Shed Door", 0f, false);
            locked = MakeDoor<Door>("Office Door", 90f, true);
            down = MakeDoor<Door>("Cellar Door", 180f, false);
            down.pivotChoice = Door.DoorPivotVector.Down;
        });

        // 0.6 s into the one-second swing the door is busy and its collider is off. At 1.1 s the
        // door is open, the collider is back, and the hinge sits at yaw 90 (0 plus openAngle).
        Use(door);
        Run(0.6f);
        Assert.True(door.IsBusy());
        Assert.False(door.GetComponent<Collider>().enabled);
        Run(0.5f);
        Assert.True(door.IsOpen());
        Assert.True(door.GetComponent<Collider>().enabled);
        Assert.Equal(90f, door.transform.parent.eulerAngles.y, 1);
        Assert.NotEmpty(door.GetComponent<AudioSource>().oneShots);
        Use(door);
        Run(1.1f);
        Assert.False(door.IsOpen());
        // A Down hinge swings the other way.
        Use(down);
        Run(1.1f);
        // The cellar hinge starts at yaw 180 and ends at 90, turning the opposite way from the
        // shed door's 0 to 90.
        Assert.Equal(90f, down.transform.parent.eulerAngles.y, 1);

        // The key is added last, so it is the selected slot, and Previous moves onto the shovel
        // for the wrong-item case.
        Give("shovel", "key");
        Use(locked);
        Assert.Equal(new[] { "It's locked." }, Toasts());
        // A locked door opens the inventory and places its toast in the inventory position.
        Assert.Equal(UIToast.ToastPosition.Inventory, Find<UIToast>().position);
        Assert.True(Find<UIInventory>().active);
        Press("Previous Inventory Item");
        Press("Interact");
        // The wrong item closes the inventory, but the player stays in NoInput until the toast is
        // dismissed.
        Assert.Equal(new[] { "That doesn't fit the lock." }, Toasts());
        Assert.False(Find<UIInventory>().active);
        Assert.Equal(State.NoInput, PlayerState);
        Press("Interact");
        Assert.True(locked.IsLocked());

        // On the second try the key is selected by default. The door unlocks without swinging, and
        // the key is removed from the inventory.
        Use(locked);
        Press("Interact");
        Assert.Equal(new[] { "The key turns. The door is unlocked." }, Toasts());
        Assert.False(locked.IsLocked());
        Assert.False(locked.IsBusy());
        Assert.Equal(new[] { "shovel" }, gc.pc.inventory.inventory.Select(i => i.name));
        Press("Interact");
        // Only this later use swings the door open.
        Use(locked);
        Run(1.1f);
        Assert.True(locked.IsOpen());
    }

    [Fact]
    public void Rules_DoorVariantsAndTheFlashlightLightingAnExaminable()
    {
        Door timed = null, kept = null, barnA = null, barnB = null, memory = null;
        LilianTrailerDoor trailer = null;
        ExaminableObject crate = null;
        Transform lockArea = null;
        StartCompound(() =>
        {
            timed = MakeDoor<Door>("Timed Door", 0f, false);
            // openTime is set after MakeDoor, through the same private-field route.
            Set<Door>(timed, "openTime", 2f);
            kept = MakeDoor<Door>("Kept Key Door", 90f, true);
            kept.keepKeyAfterUnlocking = true;
            trailer = MakeDoor<LilianTrailerDoor>("Trailer Door", 180f, true);
            (trailer.keyName, trailer.masterKeyTextID) = ("trailer_key", "trailer_door_master_key");
            barnA = MakeDoor<Door>("Barn Door A", 270f, true);
            // Barn Door B and the memory door sit 30 m out, off the 1.5 m ring the nearby uses aim
            // at.
            barnB = MakeDoor<Door>("Barn Door B", 0f, true, 30f);
            Scenes.Make("Barn").AddComponent<BarnDoorUnlock>().barnDoors = new[] { barnA, barnB };
            memory = MakeDoor<Door>("Memory Door", 90f, false, 30f);
            memory.startOpen = true;
            lockArea = TriggerBox("Memory Lock", new Vector3(0f, 1f, -40f));
            lockArea.gameObject.AddComponent<MemoryDoorLock>().door = memory;
            crate = Examinable("Crate", 45f);
        });

        // A use while the door swings is ignored; openTime later closes it by itself.
        Use(timed);
        // The highlight assert confirms the press lands on this door, so only its busy state keeps
        // the press from acting. The later checks come at about 1.1, 2.7 and 4.2 s after the use:
        // open, still open, then closed.
        Run(0.3f);
        LookAt(timed);
        Assert.Same(timed.transform, gc.pc.interact.currentHighlightedObject);
        Press("Interact");
        Run(0.8f);
        Assert.True(timed.IsOpen());
        Run(1.6f);
        Assert.True(timed.IsOpen());
        Run(1.5f);
        Assert.False(timed.IsOpen());
        // An openTime shorter than the swing still lets the closing swing finish.
        Set<Door>(timed, "openTime", 0.5f);
        Use(timed);
        // Three seconds cover opening, the 0.5 s wait and closing, leaving the door neither open
        // nor busy.
        Run(3f);
        Assert.False(timed.IsOpen() || timed.IsBusy());

        // The key is added last and so is selected. Interact on the kept-key door uses it.
        Give("trailer_master_key", "key");
        Use(kept);
        Press("Interact");
        Assert.False(kept.IsLocked());
        // keepKeyAfterUnlocking leaves the key in the inventory after the unlock.
        Assert.True(gc.pc.inventory.CheckInventory("key"));
        Press("Interact");

        Use(trailer);
        // Previous moves to the master key, and the trailer door refuses it with its own
        // masterKeyTextID text.
        Press("Previous Inventory Item");
        Press("Interact");
        Assert.Equal(new[] { "The master key doesn't fit this trailer." }, Toasts());
        Assert.True(trailer.IsLocked());
        Press("Interact");
        Use(trailer);
        // Next returns to the plain key. Its name differs from the trailer's keyName
        // "trailer_key", so the generic wrong-item text shows.
        Press("Next Inventory Item");
        Press("Interact");
        Assert.Equal(new[] { "That doesn't fit the lock." }, Toasts());
        Press("Interact");

        // Unlocking one barn door in code unlocks its partner a frame later, through the
        // BarnDoorUnlock that holds both.
        barnA.UnlockDoor();
        Frame();
        Assert.False(barnB.IsLocked());

        // The first entry locks the memory door and swings it shut; entering again does nothing.
        Enter(lockArea);
        Assert.True(memory.IsLocked());
        Run(1.1f);
        Assert.False(memory.IsOpen());
        Enter(lockArea);
        Assert.False(memory.IsBusy());

        // Back at the start the crate's own lamp is still off, so the flashlight, switched on with
        // batteries, is what lets the crate be examined.
        gc.pc.transform.position = start;
        gc.pc.flashlight.hasBatteries = true;
        Press("Flashlight");
        Use(crate);
        Assert.Equal(new[] { "Nothing out of the ordinary." }, Toasts());
    }

    // The padlock on its door, with its dial UI prefab.
    static Padlock MakePadlock(Door door, params int[] code)
    {
        // The padlock is parented to the door panel, 0.2 m off it along local z, so it moves with
        // the door.
        GameObject go = Scenes.Make("Padlock", door.transform);
        go.transform.localPosition = new Vector3(0f, 0f, -0.2f);
        go.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        Mesh(go);
        go.AddComponent<Toast>().toastUI = toastUI;
        // digits holds the code to match, one value per dial.
        Padlock padlock = go.AddComponent<Padlock>();
        (padlock.isActive, padlock.digits, padlock.displayNameID) = (true, code, "padlock_name");
        (padlock.incorrectTextID, padlock.correctTextID) = ("padlock_incorrect", "padlock_correct");
        padlock.padlockUI = Scenes.PadlockPrefab();
        return padlock;
    }

    /// <summary>
    /// Reads each "Digit" text under the padlock UI in hierarchy order, so "8877" lists dials 0 to
    /// 3.
    /// </summary>
    static string Dials() => string.Concat(Find<UIPadlock>().GetComponentsInChildren<Text>().Where(t => t.name == "Digit").Select(t => t.text));

    /// <summary>
    /// Repeats one action press the given number of times.
    /// </summary>
    static void Press(string action, int times)
    {
        for (int i = 0; i < times; i++)
            Press(action);
    }

    [Fact]
    public void J12_PadlockDialsOpenTheDoorOnTheRightCode()
    {
        Door door = null;
        Padlock padlock = null;
        StartCompound(() => padlock = MakePadlock(door = MakeDoor<Door>("Shed Door", 0f, true), 0, 9, 7, 6));

        // The dials open at 8877 whatever the code is. Input is held and the cursor is freed for
        // clicking.
        Use(padlock);
        UIPadlock ui = Find<UIPadlock>();
        Assert.Equal("8877", Dials());
        Assert.Equal(State.NoInput, PlayerState);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Previous on dial 0 stays at 0: the active dial clamps rather than wrapping.
        Press("Previous Inventory Item");
        Assert.Equal(0, ui.activeButtonIndex);
        // Dial values wrap. Two Ups take dial 0 from 8 through 9 to 0, and one Down takes it from
        // 0 back to 9.
        Press("DPad Up", 2);
        Assert.Equal("0877", Dials());
        Press("DPad Down");
        Assert.Equal("9877", Dials());
        // Confirm checks 9877 against 0976, closes the UI and shows the incorrect toast.
        Press("Confirm");
        Assert.Null(Find<UIPadlock>());
        Assert.Equal(new[] { "The lock doesn't open." }, Toasts());
        Assert.True(door.IsLocked());
        Press("Interact");
        Assert.Equal(State.Normal, PlayerState);

        // Reopening resets the dials to 8877.
        Use(padlock);
        ui = Find<UIPadlock>();
        Assert.Equal("8877", Dials());
        // Traced: dial 0 goes 8→9→0; Next moves to dial 1 and Up takes it 8→9; three Nexts clamp
        // at dial 3; Down takes it 7→6. That gives 0976, the code, and Interact submits it like
        // Confirm.
        Press("DPad Up", 2);
        Press("Next Inventory Item");
        Press("DPad Up");
        Press("Next Inventory Item", 3);
        Assert.Equal(3, ui.activeButtonIndex);
        Press("DPad Down");
        Assert.Equal("0976", Dials());
        Press("Interact");
        Assert.Null(Find<UIPadlock>());
        Assert.Equal(new[] { "The padlock clicks open." }, Toasts());
        Assert.False(door.IsLocked());
        // Once open, the padlock hides its mesh and collider, and the cursor is locked again.
        Assert.False(padlock.GetComponent<MeshRenderer>().enabled);
        Assert.False(padlock.GetComponent<Collider>().enabled);
        Press("Interact");
        Assert.Equal(State.Normal, PlayerState);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Use(door);
        Run(1.1f);
        Assert.True(door.IsOpen());
    }
}

/// <summary>A receiver like the item puzzles: Interact opens the inventory for it.</summary>
public class ItemReceiver : MonoBehaviour, IInteractable, IReceiveInventoryItem
{
    /// <summary>
    /// The last item handed over. It stays set across later interactions, so J10 can tell that an
    /// empty inventory handed nothing new over.
    /// </summary>
    public InventoryItem received;

    public string GetDisplayName() => "Receiver";

    /// <summary>
    /// Opens the inventory in receiving mode with this object as the receiver, so the selected item
    /// comes back through ReceiveInventoryItem.
    /// </summary>
    public void OnInteract() => GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);

    public void ReceiveInventoryItem(InventoryItem item) => received = item;
}

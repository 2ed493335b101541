/*
 * Drives puzzle props and mine machinery through the play loop. Each test builds its objects
 * inside StartWith, then acts through Give, Use, Ask, Press, Run and Frame, and asserts on
 * component state. J19 sets nine props at steps of five and checks that every item puzzle refuses
 * the key with its own wrong-item text before taking its right item. It then checks the cart's
 * travel, the inspect texts and the bookshelf cycle, and confirms that the chapel seal survives a
 * save and load. Mines fills the shared fields with a generator-powered elevator, a shutdown zone
 * with two lights, a shadow-volume trigger and a two-ended ladder, which the last two tests read.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = PlayerStateManager.PlayerState;

public class PuzzleMineTests : PropTest
{
    /// <summary>
    /// Puts a Door on a point under the parent, with the parent's name as its doorID, and locks it
    /// so the puzzle above it can be checked for unlocking it.
    /// </summary>
    static Door LockedDoor(GameObject parent)
    {
        Door door = Add<Door>(Point(0f, 0f, 0f, parent.transform).gameObject, "doorID", parent.name);
        door.LockDoor();
        return door;
    }

    [Fact]
    public void J19_EachItemPuzzleTakesItsItemAndRefusesAnother()
    {
        // These are declared outside the setup lambda so that StartWith can fill them and the
        // assertions after it can read them.
        CornfieldDirtPatch corn = null;
        DevilTreeDirtPatch devil = null;
        DamagedFence fence = null;
        ChainedDoor chains = null;
        ChapelDoorLock seal = null;
        MineCart cart = null;
        AndrewJacket jacket = null;
        PeytonBody body = null;
        CHBookshelf shelf = null;
        StartWith(() =>
        {
            // The slots are used in order: 0 corn, 1 devil tree, 2 fence, 3 chains, 4 seal, 5
            // cart, 6 jacket, 7 body, 8 shelf.
            GameObject[] at = Enumerable.Range(0, 9).Select(i => Prop(5f * i)).ToArray();
            GameObject chapel = Scenes.Make("Chapel"), sealMesh = Scenes.Make("Seal"), boards = Scenes.Make("Boards");
            // The patches, fence and chains are later asserted on through their own renderers, and
            // the seal mesh's renderer is checked to come on, so all five need a mesh.
            foreach (GameObject go in at.Take(4).Append(sealMesh))
                Mesh(go);
            // Each dirt patch gets a Dug child with a mesh; after digging, the test expects the
            // patch mesh off and this dug mesh on.
            Mesh(Scenes.Make("Dug", at[0].transform));
            Mesh(Scenes.Make("Dug", at[1].transform));
            corn = Add<CornfieldDirtPatch>(at[0], "itemName", "corn_leaf", "wrongItemTextID", "cornfield_patch_wrong_item");
            devil = Add<DevilTreeDirtPatch>(at[1], "itemName", "devil_leaf", "wrongItemTextID", "devil_tree_patch_wrong_item");
            fence = Add<DamagedFence>(at[2], "cutMat", Mat("cut"), "wrongItemTextID", "fence_wrong_item");
            chains = Add<ChainedDoor>(at[3], "door", LockedDoor(at[3]), "cutMat", Mat("cut"), "wrongItemTextID", "chained_door_wrong_item");
            // The chapel gets a locked door and then becomes the seal prop's parent; seal.door is
            // asserted unlocked later, and this is the only door set up around it.
            LockedDoor(chapel);
            at[4].transform.SetParent(chapel.transform);
            // The seal starts hidden, so the later check that its renderer is enabled shows that
            // placing the seal revealed it.
            sealMesh.GetComponent<MeshRenderer>().enabled = false;
            seal = Add<ChapelDoorLock>(at[4], "sealTransform", sealMesh.transform, "ghostLight", Lamp(null),
                "wrongItemTextID", "chapel_lock_wrong_item");
            // The boards need a collider before WoodenBoards is added, because the test watches
            // that collider switch off and on with the cart.
            boards.AddComponent<BoxCollider>();
            // The cart moves between z 3 and z 8 in one second and starts at the first point.
            cart = Add<MineCart>(at[5], "inFirstPosition", true, "firstTransform", Point(25f, 1.6f, 3f), "secondTransform",
                Point(25f, 1.6f, 8f), "transitionTime", 1f, "boards", boards.AddComponent<WoodenBoards>(),
                "wrongItemTextID", "mine_cart_wrong_item");
            jacket = Add<AndrewJacket>(at[6], "itemName", "jacket_item", "unCheckedTextID", "jacket_unchecked", "checkedTextID",
                "jacket_checked", "birdParticleTrigger", Scenes.Make("Birds").AddComponent<BirdParticleTrigger>());
            // The note paper is placed one unit down under the body's prop; it is expected hidden
            // at first, then shown with its collider on once the body is checked.
            GameObject paper = Prop(35f, 3f, at[7].transform);
            paper.transform.position += Vector3.down;
            Mesh(paper);
            Add<Note>(paper);
            body = Add<PeytonBody>(at[7], "unCheckedTextID", "body_unchecked", "checkedTextID", "body_checked");
            // The nearest light is created switched off, so the first Ask gets the unreadable
            // text.
            shelf = Add<CHBookshelf>(at[8], "nearestLight", Lamp(null, false), "unreadableTextID", "bookshelf_unreadable",
                "ch_bookshelfID_1", "ch_bookshelf_1", "ch_bookshelfID_2", "ch_bookshelf_2", "ch_bookshelfID_3", "ch_bookshelf_3");
        });
        // The key is given only to be refused: it is the wrong item tried on every puzzle.
        Give("shovel", "wirecutters", "boltcutters", "key", "seal", "oilcan");
        var puzzles = new (Component puzzle, string item, string wrong)[]
        {
            (corn, "shovel", "cornfield_patch"), (devil, "shovel", "devil_tree_patch"), (fence, "wirecutters", "fence"),
            (chains, "boltcutters", "chained_door"), (seal, "seal", "chapel_lock"), (cart, "oilcan", "mine_cart"),
        };
        // The wrong-item text ID is the puzzle's prefix plus "_wrong_item", for example
        // "cornfield_patch" becomes "cornfield_patch_wrong_item", as set in the setup. The key is
        // tried before the right item while the puzzle is still unsolved.
        foreach (var (puzzle, item, wrong) in puzzles)
        {
            Assert.Equal(S(wrong + "_wrong_item"), Use(puzzle, "key"));
            Use(puzzle, item);
        }
        // The shovel and the refused key stay, and digging adds both leaves; the wirecutters,
        // boltcutters, seal and oilcan are gone after use.
        Assert.Equal(new[] { "shovel", "key", "corn_leaf", "devil_leaf" }, gc.pc.inventory.inventory.Select(i => i.name));
        // After digging, each patch's own mesh is hidden and its dug mesh is shown, giving false,
        // true, false, true.
        Assert.Equal(new[] { false, true, false, true }, new Component[] { corn, corn.dugMesh, devil, devil.dugMesh }
            .Select(c => c.GetComponent<MeshRenderer>().enabled));
        Assert.StartsWith("cut", fence.GetComponent<Renderer>().materials[0].name);
        // Cutting turns off the fence and chain colliders, and cutting the chains also unlocks
        // their door.
        Assert.False(fence.GetComponent<Collider>().enabled || chains.GetComponent<Collider>().enabled || chains.door.IsLocked());
        Assert.False(seal.door.IsLocked() || seal.ghostLight.enabled || !seal.sealTransform.GetComponent<Renderer>().enabled);
        // The oiled cart leaves the boards on the next use, and comes back on the one after.
        Assert.True(cart.hasBeenOiled && cart.boards.isBlocked);
        // Run(1.2f) outlasts the one-second transition, so the cart ends exactly at the second
        // point, z 8.
        Ask(cart);
        Run(1.2f);
        Assert.Equal(8f, cart.transform.position.z);
        Assert.False(cart.boards.isBlocked || cart.boards.GetComponent<Collider>().enabled);
        Ask(cart);
        Run(1.2f);
        Assert.True(cart.inFirstPosition && cart.boards.GetComponent<Collider>().enabled);

        // The note is still hidden before the body has been checked.
        Assert.False(body.note.GetComponent<Renderer>().enabled);
        // The jacket and the body give their unchecked text on the first Ask and their checked
        // text on the second. The shelf, with its light off, gives the unreadable text.
        Assert.Equal(new[] { "jacket_unchecked", "jacket_checked", "body_unchecked", "body_checked", "bookshelf_unreadable" }.Select(S),
            new[] { Ask(jacket), Ask(jacket), Ask(body), Ask(body), Ask(shelf) });
        // Checking the jacket twice still adds jacket_item only once.
        Assert.Single(gc.pc.inventory.inventory, i => i.name == "jacket_item");
        Assert.True(jacket.birdParticleTrigger.farmShedVisited && body.note.GetComponent<Renderer>().enabled && body.note.GetComponent<Collider>().enabled);
        shelf.nearestLight.enabled = true;
        // With the light on, the shelf cycles through its three texts and wraps, so four asks give
        // 1, 2, 3, 1.
        Assert.Equal(new[] { 1, 2, 3, 1 }.Select(k => S("ch_bookshelf_" + k)), new[] { 1, 2, 3, 4 }.Select(k => Ask(shelf)));

        // A loaded game shows the placed seal with the ghost light out, and the door unlocked.
        gc.SaveGame();
        // The load is given half a second of frames before the seal state is read again.
        gc.LoadGame();
        Run(0.5f);
        Assert.False(seal.door.IsLocked() || seal.ghostLight.enabled || !seal.sealTransform.GetComponent<Renderer>().enabled);
    }

    /// <summary>
    /// These are set by Mines and shared by the tests that start with it.
    /// </summary>
    Generator gen;
    MineElevator elevator;
    ElevatorSwitch lever;
    MineGeneratorTrigger shutdown;
    /// <summary>
    /// The array is handed to the shutdown trigger before the loop below fills its two slots.
    /// </summary>
    MineLight[] lights = new MineLight[2];
    MineShadowVolumeTrigger shadow;
    LadderEnd[] ladder = new LadderEnd[2];

    void Mines()
    {
        // The generator takes the gascan as its key item and carries startup and loop clips.
        gen = Add<Generator>(Prop(0f, 3f, Scenes.Make("Mine").transform), "keyName", "gascan", "startupClip", Scenes.Clip("startup"),
            "loopClip", Scenes.Clip("loop"));
        // The cage starts at the top point; the bottom point is ten units below, covered in one
        // second.
        GameObject cage = Point(5f, 0f, 10f).gameObject, box = Prop(5f);
        Sound(cage);
        elevator = Add<MineElevator>(cage, "inTopPosition", true, "topTransform", Point(5f, 0f, 10f), "bottomTransform",
            Point(5f, -10f, 10f), "transitionTime", 1f, "generator", gen, "noPowerClip", Scenes.Clip("none"),
            "activatedClip", Scenes.Clip("go"));
        // The lever shows elevator_no_power through the box's Toast while the generator is off.
        lever = Add<ElevatorSwitch>(box, "elevator", elevator, "toast", box.GetComponent<Toast>(), "inactiveTextID", "elevator_no_power");

        // Both zones are triggers, so walking into them only fires enter events.
        GameObject zone = Prop(20f, 20f), side = Prop(30f, 30f);
        zone.GetComponent<Collider>().isTrigger = side.GetComponent<Collider>().isTrigger = true;
        shutdown = Add<MineGeneratorTrigger>(zone, "generator", gen, "mineLights", lights);
        for (int i = 0; i < 2; i++)
            lights[i] = Add<MineLight>(Lamp(Scenes.Make("Mine Light")).transform.parent.gameObject, "generator", gen,
                "generatorTrigger", shutdown);
        // The shadow box is 4 by 4 by 1, thin along Z, which is the axis its trigger reads.
        side.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        shadow = Add<MineShadowVolumeTrigger>(side, "mineShadowVolume", Scenes.Make("Volume"), "thisTriggerAxis",
            MineShadowVolumeTrigger.TriggerAxis.Z);

        GameObject[] ends = { Prop(40f), Prop(45f) };
        // The second end is raised to (40, 6, 6). Each end names the other as its destination, and
        // the cast gives end 0 and end 1 opposite climb directions.
        ends[1].transform.position = new Vector3(40f, 6f, 6f);
        for (int i = 0; i < 2; i++)
            ladder[i] = Add<LadderEnd>(ends[i], "startPosition", ends[i].transform, "endPosition", ends[1 - i].transform,
                "startCollider", ends[i].GetComponent<Collider>(), "endCollider", ends[1 - i].GetComponent<Collider>(),
                "climbSpeed", 5f, "active", true, "thisDirection", (LadderEnd.ClimbDirection)i);
    }

    [Fact]
    public void J20_TheMinesRunOnTheGenerator()
    {
        StartWith(Mines);
        Transform player = gc.pc.transform;
        Give("gascan");
        // Before fueling, the lever only returns the no-power text and the elevator stays idle.
        Assert.Equal(S("elevator_no_power"), Ask(lever));
        Assert.False(elevator.busy);
        Use(gen, "gascan");
        Ask(lever);
        Run(0.4f);
        Ask(lever);
        // The elevator's one-shots show the first pull, right after fueling, playing the no-power
        // clip and the second pull starting the ride.
        Assert.Equal(new[] { "none", "go" }, elevator.audioSource.oneShots.Select(s => s.clip.name));
        // It travels only in Normal: the open inventory holds it.
        Press("Inventory");
        float y = elevator.transform.position.y;
        Run(0.5f);
        Assert.Equal(y, elevator.transform.position.y);
        // The value of y shows the cage was stopped mid-shaft, between -8 and -2.
        Assert.InRange(y, -8f, -2f);
        Press("Inventory");
        Run(0.8f);
        // After the inventory closes, 0.8 s more brings it to the bottom at -10, no longer busy.
        Assert.False(elevator.inTopPosition || elevator.busy || elevator.transform.position.y != -10f);

        // Entering the shutdown zone stops the generator and its audio at once and plays the
        // trigger's sound. Six seconds later both lights and the elevator are off.
        player.position = shutdown.transform.position;
        Frame();
        Assert.True(shutdown.triggered && shutdown.audioSource.isPlaying);
        Assert.False(gen.active || gen.audio.isPlaying);
        Run(6f);
        Assert.False(lights[0].light.enabled || lights[1].light.enabled || elevator.active);
        Give("gascan");
        Use(gen, "gascan");
        Run(6f);
        Assert.True(lights[0].light.enabled && lights[1].light.enabled);
        // Refueling restores the lights. Entering the zone again leaves the generator running,
        // because the trigger has already fired.
        player.position = shutdown.transform.position;
        Frame();
        Assert.True(gen.active);

        foreach (float z in new[] { -0.8f, 0.8f })
        {
            // Only the negative-z side switches the volume on. The player goes back to the origin
            // between tries, so each try is a fresh entry.
            player.position = shadow.transform.position + new Vector3(0f, 0f, z);
            Frame();
            Assert.Equal(z < 0f, shadow.mineShadowVolume.activeSelf);
            player.position = Vector3.zero;
            Frame();
        }

        Rigidbody rb = player.GetComponent<Rigidbody>();
        foreach (LadderEnd end in ladder)
        {
            // During the climb, gravity, the far end's collider and this end's active flag are
            // off, and the player is not Normal. The ends are about 8.5 apart, under 2 s at speed
            // 5, so all of it is restored by 3.3 s.
            Ask(end);
            Run(0.3f);
            Assert.False(rb.useGravity || end.endCollider.enabled || end.active || gc.pc.state.GetCurrentState() == State.Normal);
            Run(3f);
            Assert.True(rb.useGravity && end.endCollider.enabled && end.active && gc.pc.state.GetCurrentState() == State.Normal);
        }
        // Going up and back down leaves the player near (40, 1.6, 2) and turned to face 180
        // degrees.
        Assert.InRange(Vector3.Distance(player.position, new Vector3(40f, 1.6f, 2f)), 0f, 0.1f);
        Assert.Equal(180f, player.eulerAngles.y, 1);
    }

    [Fact]
    public void ShadowTriggerReadsThePlayerSideOnItsAxis()
    {
        StartWith(Mines);
        gc.pc.transform.position = new Vector3(29f, 31f, 31f);
        bool[] entering = new bool[4];
        for (int i = 0; i < 4; i++)
        {
            // The axis is set to values 0, 1 and 2, then 0 again with flipAxis on. Only the first
            // reports entering, so flipping reverses the answer.
            shadow.thisTriggerAxis = (MineShadowVolumeTrigger.TriggerAxis)(i % 3);
            shadow.flipAxis = i == 3;
            entering[i] = shadow.IsPlayerEntering();
        }
        Assert.Equal(new[] { true, false, false, false }, entering);
        // At the trigger's own position, with no flip, the player is not counted as entering.
        gc.pc.transform.position = shadow.transform.position;
        shadow.flipAxis = false;
        Assert.False(shadow.IsPlayerEntering());
    }
}

/*
 * Exercises gear placement on level 3's board through the LevelTest helpers. Load opens the scene,
 * Drag and Put place a piece and let frames run, and assertions then read the board's children,
 * the manager's sound play counts, the inventory texts and the logged events. Each test starts
 * from the state that LevelTest's constructor resets, so absolute counts hold: three starting
 * board children and sound counts of one. The tests cover snapping, per-type allowances, overlap
 * rejection, rotation spread, the inventory display and undo.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests : LevelTest
{
    [Fact]
    public void DraggedGearSnapsToTheSideLayerWhileItsTypeHasAllowanceLeft()
    {
        Load(3);
        Transform board = Scenes.Board.transform;
        // A drop at 1.3, -2.4 ends up at 1, -2: x and y are rounded to whole units while z stays
        // -2. The new piece is the board's fourth child, at index 3.
        Scenes.Drag("PetitE", new Vector3(1.3f, -2.4f, -2));
        Assert.Equal(4, board.childCount);
        Assert.Equal(new Vector3(1, -2, -2), board.GetChild(3).position);
        Assert.Equal(1, Manager.wheelSound.playCount);

        // The level allows one more small gear than the objective, so none is spawned now.
        Scenes.Drag("PetitE", new Vector3(-5, -4, -2));
        Assert.Equal(4, board.childCount);

        // After SwapCam and 60 frames have run, the GrandE dropped at z = 2 keeps that z.
        Scenes.Level.SwapCam();
        Scenes.Frames(60);
        Scenes.Drag("GrandE", new Vector3(2, -4, 2));
        Assert.Equal(new Vector3(2, -4, 2), board.GetChild(4).position);
        Scenes.Drag("DoubleMixG", new Vector3(-4, -4, 2));
        // A DoubleMixG dropped at z = 2 is moved to z = 0, the layer the doubles sit on, while a
        // plain gear keeps its drop z.
        Assert.Equal(new Vector3(-4, -4, 0), board.GetChild(5).position);

        // This drop at y = -8 is refused: the child count stays at six, the impossible-wall sound
        // plays once and no DoubleGrandE remains in the scene.
        Scenes.Drag("DoubleGrandE", new Vector3(0, -8, 0));
        Assert.Equal(6, board.childCount);
        Assert.Equal(1, Manager.impossibleWallSound.playCount);
        Assert.Empty(Engine.Find("DoubleGrandE"));
    }

    [Fact]
    public void OverlappingOrOverAllowancePlacementIsRemovedAndAnAcceptedOneLeavesItsEffect()
    {
        Load(3);
        // An accepted GrandE leaves exactly one GoodEngrFx, placed at the gear's own position.
        Scenes.Drag("GrandE", new Vector3(0, 0, -2));
        Assert.Single(Engine.Find("GoodEngrFx"));
        Assert.Equal(new Vector3(0, 0, -2), Engine.Find("GoodEngrFx")[0].transform.position);

        // A PetitE one unit above the GrandE on the same layer overlaps it, so it is removed. Four
        // children remain, the impossible-wheel sound plays, and no second GoodEngrFx appears.
        Scenes.Drag("PetitE", new Vector3(0, 1, -2));
        Assert.Equal(4, Scenes.Board.transform.childCount);
        Assert.Equal(1, Manager.impossibleWheelSound.playCount);
        Assert.Single(Engine.Find("GoodEngrFx"));

        // With the DoubleGrandE allowance set to zero, the Put is rejected and the object is
        // destroyed, as seen through Unity's bool on destroyed objects. The impossible-wheel count
        // stays at one.
        Scenes.Level.NbDoubleGrandE = 0;
        GameObject extra = Put("DoubleGrandE", new Vector3(4, -4, 0));
        Assert.False(extra);
        Assert.Equal(4, Scenes.Board.transform.childCount);
        Assert.Equal(1, Manager.impossibleWheelSound.playCount);
        Assert.Single(Engine.Find("GoodEngrFx"));
    }

    // Each row is a pair of piece kinds: the piece on the board, then the new one, and whether the
    // new one overlaps. The doubles sit at z = 0 and reach both layers; a mixed gear's small
    // sub-gear is on z = +2 for DoubleMixG and on z = -2 for DoubleMixP.
    [Theory]
    [InlineData("PetitE", 0, -2, "PetitE", 0, -2, true)]
    [InlineData("PetitE", 0, -2, "PetitE", 1, -2, false)]
    [InlineData("GrandE", 0, -2, "PetitE", 1, -2, true)]
    [InlineData("GrandE", 0, -2, "PetitE", 2, -2, false)]
    [InlineData("GrandE", 0, -2, "PetitE", 0, 2, false)]
    [InlineData("GrandE", 0, -2, "GrandE", 2, -2, true)]
    [InlineData("GrandE", 0, -2, "GrandE", 3, -2, false)]
    [InlineData("Block", 0, -2, "GrandE", 1, -2, true)]
    [InlineData("DoublePetitE", 0, 0, "PetitE", 0, 2, true)]
    [InlineData("DoubleGrandE", 0, 0, "PetitE", 1, -2, true)]
    [InlineData("DoubleMixG", 0, 0, "PetitE", 1, 2, false)]
    [InlineData("DoubleMixG", 0, 0, "PetitE", 1, -2, true)]
    [InlineData("DoubleMixP", 0, 0, "PetitE", 1, 2, true)]
    [InlineData("DoubleMixP", 0, 0, "PetitE", 1, -2, false)]
    [InlineData("PetitE", 0, -2, "DoublePetitE", 0, 0, true)]
    [InlineData("DoubleGrandE", 0, 0, "DoubleGrandE", 2, 0, true)]
    [InlineData("DoubleGrandE", 0, 0, "DoubleGrandE", 3, 0, false)]
    [InlineData("GrandE", 0, -2, "DoubleMixG", 2, 0, true)]
    [InlineData("GrandE", 0, -2, "DoubleMixG", 3, 0, false)]
    public void OverlapToleranceDependsOnBothKindsAndTheLayer(string onBoard, float x, float z, string placed, float newX, float newZ, bool removed)
    {
        Load(3);
        // Raising every allowance to five keeps the allowance from rejecting any pair, so only
        // overlap decides.
        Scenes.Level.NbPetitE = Scenes.Level.NbGrandE = Scenes.Level.NbDoublePetitE = Scenes.Level.NbDoubleGrandE = Scenes.Level.NbDoubleGP = Scenes.Level.NbDoublePG = 5;
        if (onBoard == "Block")
        {
            // A Block is a bare tagged GameObject parented to the board; two frames pass before
            // the new gear is placed.
            GameObject block = new GameObject("Block");
            block.tag = "Block";
            block.transform.position = new Vector3(x, -4, z);
            block.transform.parent = Scenes.Board.transform;
            Scenes.Frames(2);
        }
        else
            Assert.True(Put(onBoard, new Vector3(x, -4, z)));

        // Both pieces sit at y = -4, so only x and z separate them.
        GameObject gear = Put(placed, new Vector3(newX, -4, newZ));
        // removed is true exactly when the placed object has been destroyed. Per the rows, two
        // PetitE one unit apart are tolerated, GrandE against PetitE needs two units, and GrandE
        // against GrandE needs three.
        Assert.Equal(removed, !gear);
        // The impossible-wheel sound plays once for a rejection and not at all otherwise.
        Assert.Equal(removed ? 1 : 0, Manager.impossibleWheelSound.playCount);
    }

    [Fact]
    public void RotationSpreadsToTouchingGearsInAlternateDirectionsAndStopsAtAGap()
    {
        Load(3);
        RotateEngrenage large = Put("GrandE", new Vector3(0, 0, -2)).GetComponent<RotateEngrenage>();
        Assert.True(large.enabled);
        // A GrandE at the origin is enabled at once with MovementRotate 2, and five frames later
        // its z rotation has changed.
        Assert.Equal(2, large.MovementRotate);
        Quaternion turned = large.transform.localRotation;
        Scenes.Frames(5);
        Assert.NotEqual(turned.z, large.transform.localRotation.z);

        // Three units from the large gear: not touching.
        RotateEngrenage small = Put("PetitE", new Vector3(3, 0, -2)).GetComponent<RotateEngrenage>();
        Assert.False(small.enabled);

        // The DoublePetitE at z = 0 reaches both layers and touches both gears, taking
        // MovementRotate 1. The small gear beyond it is then enabled with 2, so the value
        // alternates at each touching step.
        RotateEngrenage bridge = Put("DoublePetitE", new Vector3(2, 0, 0)).GetComponent<RotateEngrenage>();
        Scenes.Frames(3);
        Assert.Equal(1, bridge.MovementRotate);
        Assert.True(small.enabled);
        Assert.Equal(2, small.MovementRotate);
    }

    [Fact]
    public void InventoryShowsWhatIsLeftOfEachTypeAndDisablesEmptyButtons()
    {
        Load(3);
        // Each inventory entry has a Text holding the remaining count, padded to two digits, and a
        // Button.
        Text count = Scenes.Inventory["GrandE"].GetComponent<Text>();
        Button button = Scenes.Inventory["GrandE"].GetComponent<Button>();
        Assert.Equal("01", count.text);
        Assert.True(button.interactable);

        Scenes.Drag("GrandE", new Vector3(0, 0, -2));
        // Using the only GrandE drops its text to 00 and disables its button, while other types
        // such as DoubleMixP keep their own counts.
        Assert.Equal("00", count.text);
        Assert.False(button.interactable);
        Assert.Equal("01", Scenes.Inventory["DoubleMixP"].GetComponent<Text>().text);
    }

    [Fact]
    public void UndoRemovesTheNewestGearCountsItAndRestartsTheRotationFromTheMotor()
    {
        Load(3);
        RotateEngrenage large = Put("GrandE", new Vector3(0, 0, -2)).GetComponent<RotateEngrenage>();
        GameObject stray = Put("PetitE", new Vector3(-6, -3, -2));

        // LastEngrenage disables the placed gear's rotation and leaves only the motor enabled, so
        // the spread restarts from it. Three frames later the newest gear is gone.
        Scenes.Board.LastEngrenage();
        Assert.False(large.enabled);
        Assert.True(Scenes.Motor.GetComponent<RotateEngrenage>().enabled);
        Scenes.Frames(3);
        Assert.False(stray);
        Assert.Equal(4, Scenes.Board.transform.childCount);
        // A BadEngrFx marks where the removed gear stood. The board's undo count at index 0 rises
        // to one, and an event logs it with ReturnBack 1.
        Assert.Equal(new Vector3(-6, -3, -2), Engine.Find("BadEngrFx")[0].transform.position);
        Assert.Equal(1f, Scenes.Board.NbReturnE(0));
        Assert.Equal("NunberReturnLastEngrenageByLvl", LastEvent().Key);
        Assert.Equal(1f, LastEvent().Value["ReturnBack"]);
        // With the stray gone, rotation has spread back to the large gear.
        Assert.True(large.enabled);
    }

    [Fact]
    public void UndoLeavesPresetChildrenAndBlocksAndDoesNothingAfterTheLevelEnds()
    {
        Load(3);
        // With only the preset children on the board, undo removes nothing and the count stays
        // three.
        Scenes.Board.LastEngrenage();
        Scenes.Frames(2);
        Assert.Equal(3, Scenes.Board.transform.childCount);

        // A Block child added after load is also skipped by undo.
        GameObject block = new GameObject("Block");
        block.tag = "Block";
        block.transform.parent = Scenes.Board.transform;
        Scenes.Frames(2);
        Scenes.Board.LastEngrenage();
        Scenes.Frames(2);
        Assert.True(block);

        GameObject gear = Put("GrandE", new Vector3(0, 0, -2));
        // Once Findeniveau is set, undo leaves even a newly placed gear, counts nothing and logs
        // no event.
        Scenes.Board.Findeniveau = true;
        Scenes.Board.LastEngrenage();
        Scenes.Frames(2);
        Assert.True(gear);
        Assert.Equal(0f, Scenes.Board.NbReturnE(0));
        Assert.Empty(Amplitude.Instance.events);
    }
}

// The host's part that the engine's scenes and prefabs play: blank prefabs (no art) and the scenes
// by build index, built through the engine stand-in, and a user's drag. The start and the tests
// play the same level.
using System.Collections.Generic;
using Completed;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the prefabs that Register makes once and the parts of the level that BuildLevel made last.
/// Register must run before the first scene loads, because the scene builders read GameManager and
/// Gears. Each load of Lvl1 or Lvl2 calls BuildLevel again and overwrites the level fields, so read
/// them only after the new scene is built.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every tag here must be a key of Gears, because BuildLevel looks each one up to give its
    /// inventory button a prefab. Program lists the inventory counts in this order.
    /// </summary>
    public static readonly string[] Tags = { "PetitE", "GrandE", "DoublePetitE", "DoubleGrandE", "DoubleMixP", "DoubleMixG" };

    // Prefabs
    public static GameObject GameManager;
    /// <summary>
    /// Prefabs of the six gear types, keyed by tag. They are never woken or updated themselves;
    /// only copies of them take part in a scene.
    /// </summary>
    public static Dictionary<string, GameObject> Gears;
    public static GameObject GoodEngrFx;
    public static GameObject BadEngrFx;

    // The parts of the level scene built last
    public static SC_RotateCamera Pivot;
    public static Camera MainCamera;
    public static GameManagerLvl Level;
    public static ManagerEngrenage Board;
    public static GameObject Motor;
    public static GameObject Objective;
    public static EngrenageFinGame EndPanel;
    public static SC_LevelMenuManager LevelMenu;
    public static ManagerNbEngrenageUi InventoryUi;
    public static Dictionary<string, ManagerTouchScript> Inventory;
    public static ShaderPositionMouse Background;

    public static void Register()
    {
        // Eight separate AudioSources sit on the one object. Program tells a drag's outcome by
        // which source's playCount rose, so no two of these fields may share a component.
        GameManager = Engine.Prefab("GameManager");
        SC_GameManager manager = GameManager.AddComponent<SC_GameManager>();
        manager.buttonSound = GameManager.AddComponent<AudioSource>();
        manager.cancelSound = GameManager.AddComponent<AudioSource>();
        manager.resetSound = GameManager.AddComponent<AudioSource>();
        manager.wheelSound = GameManager.AddComponent<AudioSource>();
        manager.impossibleWallSound = GameManager.AddComponent<AudioSource>();
        manager.impossibleWheelSound = GameManager.AddComponent<AudioSource>();
        manager.objectiveSound = GameManager.AddComponent<AudioSource>();
        manager.lvlCompleteSound = GameManager.AddComponent<AudioSource>();

        // Small gears have radius 0.5 and large ones 1.5. A double's sub-gears are children 0 and 1
        // on the layers z = +2 and z = -2; child 0 of a mixed gear is its small one.
        Gears = new Dictionary<string, GameObject>();
        Gears["PetitE"] = Gear("PetitE", 0.5f, 0, 0, 0);
        Gears["GrandE"] = Gear("GrandE", 1.5f, 0, 0, 0);
        Gears["DoublePetitE"] = Gear("DoublePetitE", 0.5f, 2, 0.5f, -2);
        Gears["DoubleGrandE"] = Gear("DoubleGrandE", 1.5f, 2, 1.5f, -2);
        // DoubleMixP has its small sub-gear on z = -2 and its large one on z = +2. DoubleMixG
        // swaps the layers, so the two types differ only in which size sits on which layer.
        Gears["DoubleMixP"] = Gear("DoubleMixP", 0.5f, -2, 1.5f, 2);
        Gears["DoubleMixG"] = Gear("DoubleMixG", 0.5f, 2, 1.5f, -2);

        GoodEngrFx = Engine.Prefab("GoodEngrFx");
        GoodEngrFx.AddComponent<ParticleSystem>();
        GoodEngrFx.AddComponent<s_FXDestroyOnLoopEnds>();
        BadEngrFx = Engine.Prefab("BadEngrFx");
        BadEngrFx.AddComponent<ParticleSystem>();
        BadEngrFx.AddComponent<s_FXRotate>();

        Engine.RegisterScene(0, "Menu", () => new GameObject("Loader").AddComponent<SC_Loader>().gameManager = GameManager);
        Engine.RegisterScene(1, "LevelSelection", () => { });
        Engine.RegisterScene(2, "Options", () => { });
        Engine.RegisterScene(3, "Lvl1", BuildLevel);
        Engine.RegisterScene(4, "Lvl2", BuildLevel);
    }

    /// <summary>
    /// A zero radius1 makes a single gear: one collider at z0 and no children. With radius1 above
    /// zero, the gear gets a second collider at z1 and two empty children placed at the two
    /// collider centres, child 0 at z0 and child 1 at z1.
    /// </summary>
    static GameObject Gear(string tag, float radius0, float z0, float radius1, float z1)
    {
        GameObject gear = Engine.Prefab(tag);
        gear.tag = tag;
        // Copies keep this disabled state, so every placed or preset gear starts still. BuildLevel
        // enables it only on the motor, and EngrenageFinGame counts the objective as reached once
        // its copy is enabled.
        gear.AddComponent<RotateEngrenage>().enabled = false;
        SphereCollider collider = gear.AddComponent<SphereCollider>();
        collider.radius = radius0;
        collider.center = new Vector3(0, 0, z0);
        if (radius1 > 0)
        {
            collider = gear.AddComponent<SphereCollider>();
            collider.radius = radius1;
            collider.center = new Vector3(0, 0, z1);
            new GameObject("SubGear0").transform.parent = gear.transform;
            new GameObject("SubGear1").transform.parent = gear.transform;
            gear.transform.GetChild(0).localPosition = new Vector3(0, 0, z0);
            gear.transform.GetChild(1).localPosition = new Vector3(0, 0, z1);
        }
        return gear;
    }

    public static void BuildLevel()
    {
        // A level scene gets its own Loader holding the GameManager prefab, as the menu scene
        // does.
        new GameObject("Loader").AddComponent<SC_Loader>().gameManager = GameManager;

        GameObject pivot = new GameObject("CameraPivot");
        Pivot = pivot.AddComponent<SC_RotateCamera>();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.parent = pivot.transform;
        // 20 units from the board, on the side of the z = -2 layer and facing it.
        camera.transform.localPosition = new Vector3(0, 0, 20);
        // Turned 180 degrees about y, the camera looks along -z and mirrors world x on screen.
        // With the pivot unturned at the origin, WorldToScreenPoint maps (-3, 1, -2) to (520, 340,
        // 22): x is 3 / 0.025 + 400, y is 1 / 0.025 + 300, and the depth is 20 + 2.
        camera.transform.localRotation = Quaternion.Euler(0, 180, 0);
        MainCamera = camera.AddComponent<Camera>();
        Pivot.listener = camera.AddComponent<AudioListener>();
        camera.AddComponent<EnableCameraDepthInForward>();

        GameObject lvl = new GameObject("LevelManager");
        Level = lvl.AddComponent<GameManagerLvl>();
        // The allowances include the two preset gears.
        Level.NbPetitE = 2;
        Level.NbGrandE = 2;
        Level.NbDoublePetitE = 1;
        Level.NbDoubleGrandE = 1;
        Level.NbDoubleGP = 1;
        Level.NbDoublePG = 1;
        Level.TimeText = NewText("Time");
        Level.ReturnText = NewText("Return");
        Level.GearsUseText = NewText("GearsUse");
        Level.ScoreText = NewText("Score");
        Level.BestScoreText = NewText("BestScore");

        GameObject board = new GameObject("Board");
        Board = board.AddComponent<ManagerEngrenage>();
        Board.LvlManager = lvl;
        Board.GoodEngrFx = GoodEngrFx;
        Board.BadEngrFx = BadEngrFx;
        // Preset parents the copy to Board.transform, so Board must be assigned before these
        // calls. The motor is a GrandE of radius 1.5 at (-3, 0, -2); a GrandE dropped at (0, 0,
        // -2) has its centre 3 units away, so the two colliders meet at one point.
        Motor = Preset("GrandE", new Vector3(-3, 0, -2));
        Motor.GetComponent<RotateEngrenage>().enabled = true;
        Motor.GetComponent<RotateEngrenage>().MovementRotate = 1;
        // The objective sits on the z = +2 layer, the other layer from the motor's z = -2.
        Objective = Preset("PetitE", new Vector3(4, 0, 2));
        // It has no collider, so the stub's OverlapSphere never returns it.
        GameObject block = new GameObject("Block");
        block.tag = "Block";
        block.transform.parent = board.transform;
        block.transform.position = new Vector3(0, 5, -2);

        GameObject fin = new GameObject("EndPanel");
        // The panel's Canvas starts disabled. EngrenageFinGame.Start hands that Canvas to
        // SC_GameManager as the victory screen.
        fin.AddComponent<Canvas>().enabled = false;
        EndPanel = fin.AddComponent<EngrenageFinGame>();
        // With a single objective, the level is won in the first EngrenageFinGame update in which
        // this gear's RotateEngrenage is enabled.
        EndPanel.EngrenageObjectif = new GameObject[] { Objective };
        LevelMenu = new GameObject("LevelMenu").AddComponent<SC_LevelMenuManager>();
        // SC_LevelMenuManager.Start hides these three buttons. WaitForButtons polls
        // nextLevelButton until ShowButtons activates it.
        LevelMenu.nextLevelButton = NewButton("NextLevel");
        LevelMenu.retryButton = NewButton("Retry");
        LevelMenu.menuButton = NewButton("Menu");
        Level.ManagerTouch = board;
        Level.ManagerFinL = fin;
        Level.ButtonNextLvl = LevelMenu;
        Level.SwapCamera = pivot;

        // One inventory button a gear type, showing its count.
        InventoryUi = new GameObject("InventoryUi").AddComponent<ManagerNbEngrenageUi>();
        InventoryUi.LvLManagerEngrenage = Level;
        InventoryUi.ManagerTouchEngrenage = Board;
        Inventory = new Dictionary<string, ManagerTouchScript>();
        foreach (string tag in Tags)
        {
            // Each inventory object carries a Button from NewButton, then a ManagerTouchScript and
            // a Text. The GetComponent calls below and in Program therefore find all three on the
            // same object.
            ManagerTouchScript button = NewButton("Inventory" + tag).AddComponent<ManagerTouchScript>();
            // The button holds the gear prefab itself, not a copy.
            button.test = Gears[tag];
            button.ManagerTouchEng = board;
            button.CameraMove = pivot;
            button.ManagerNbEngrenag = InventoryUi.gameObject;
            button.gameObject.AddComponent<Text>();
            Inventory[tag] = button;
        }
        InventoryUi.TLvlManager1 = Inventory["PetitE"].GetComponent<Text>();
        InventoryUi.TLvlManager2 = Inventory["GrandE"].GetComponent<Text>();
        InventoryUi.TLvlManager3 = Inventory["DoublePetitE"].GetComponent<Text>();
        InventoryUi.TLvlManager4 = Inventory["DoubleGrandE"].GetComponent<Text>();
        InventoryUi.TLvlManager5 = Inventory["DoubleMixP"].GetComponent<Text>();
        InventoryUi.TLvlManager6 = Inventory["DoubleMixG"].GetComponent<Text>();
        InventoryUi.BLvlManager1 = Inventory["PetitE"].GetComponent<Button>();
        InventoryUi.BLvlManager2 = Inventory["GrandE"].GetComponent<Button>();
        InventoryUi.BLvlManager3 = Inventory["DoublePetitE"].GetComponent<Button>();
        InventoryUi.BLvlManager4 = Inventory["DoubleGrandE"].GetComponent<Button>();
        InventoryUi.BLvlManager5 = Inventory["DoubleMixP"].GetComponent<Button>();
        InventoryUi.BLvlManager6 = Inventory["DoubleMixG"].GetComponent<Button>();

        GameObject background = new GameObject("Background");
        background.AddComponent<Renderer>();
        Background = background.AddComponent<ShaderPositionMouse>();
    }

    // Puts a gear on the board as test3 does.
    public static GameObject Preset(string tag, Vector3 position)
    {
        // While BuildLevel runs, the stub does not wake the copy at once; it wakes it with the
        // rest of the scene once the build returns.
        GameObject gear = (GameObject)Object.Instantiate(Gears[tag], position, Quaternion.identity);
        gear.transform.parent = Board.transform;
        return gear;
    }

    static Text NewText(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    static GameObject NewButton(string name)
    {
        return new GameObject(name).AddComponent<Button>().gameObject;
    }

    /// <summary>
    /// Each frame advances Time.time by a fixed 0.02 s, so 60 frames advance it by 1.2 s.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    public static void WaitForButtons()
    {
        // Gives up after 1000 frames, which is 20 s of game time, without saying so. The caller
        // must check activeSelf itself, as Program does.
        for (int i = 0; i < 1000 && !LevelMenu.nextLevelButton.activeSelf; i++)
            Engine.Frame();
    }

    // A user's drag from an inventory button to a world position: press, drag frames, release.
    public static void Drag(string tag, Vector3 to)
    {
        ManagerTouchScript button = Inventory[tag];
        // The press is at screen (40, 40), and one frame runs before the pointer moves to the
        // target.
        Input.mousePosition = new Vector3(40, 40, 0);
        button.test1();
        Engine.Frame();
        // The target point is recomputed from the current camera, so a drag after SwapCam still
        // maps the intended world point.
        Input.mousePosition = MainCamera.WorldToScreenPoint(to);
        for (int i = 0; i < 3; i++)
        {
            // Three test2 calls, each followed by a frame, all at the same screen point.
            button.test2();
            Engine.Frame();
        }
        // After test3, three more frames let end-of-frame destroys, scene loads and short routine
        // waits run. Sounds they play therefore count in Program's Place.
        button.test3();
        Frames(3);
    }
}

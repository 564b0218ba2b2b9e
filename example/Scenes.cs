/*
 * Builds each scene in code instead of loading scene files. Register stores a builder method under
 * each scene name, and SceneManager runs that builder when a load comes due at the end of a frame.
 * MainMenu, GameScene and Level create GameObjects and fill in the scripts' fields using the
 * shared helpers Place, Panel and Label. Levels makes new LevelData, RoundData and CrateData
 * objects on every call, so each caller gets its own separate list. The crate and radar-dot
 * prefabs are built and then taken out of the scene with Host.Prefab, so only the copies made by
 * Instantiate appear in play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes and level assets, built in code in place of the editor's files, with only the
/// objects and fields that the scripts use. Clips and sprites are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.scenes["MainMenu"] = MainMenu;
        SceneManager.scenes["GameScene"] = GameScene;
        foreach (LevelData level in Levels())
        {
            // Every level name maps to the same Level builder, so all level scenes share one
            // layout, and only the LevelData differs between them.
            SceneManager.scenes[level.SceneName] = Level;
        }
    }

    /// <summary>
    /// Crates of every type for every station, and rounds enough for each to fall due.
    /// </summary>
    public static List<LevelData> Levels()
    {
        // The station values used here run from 0 to 3, the same range as the four outlets that
        // Level builds. Level1 has five rounds, and only its first three hold crates.
        return new List<LevelData>
        {
            Level("Level1", -6, 0, Round(Crate(CrateData.CrateType.Fat, 1, 1), Crate(CrateData.CrateType.Normal, 0, 0)),
                Round(Crate(CrateData.CrateType.Tall, 2, 1)), Round(Crate(CrateData.CrateType.Normal, 3, 0)), Round(), Round()),
            Level("Level2", -4, 0, Round(Crate(CrateData.CrateType.Normal, 0, 0)), Round(), Round()),
            Level("Level3", -4, 2, Round(Crate(CrateData.CrateType.Fat, 2, 0), Crate(CrateData.CrateType.Tall, 3, 1)), Round(), Round(), Round()),
        };
    }

    private static LevelData Level(string sceneName, float x, float z, params RoundData[] rounds)
    {
        LevelData level = ScriptableObject.CreateInstance<LevelData>();
        level.SceneName = sceneName;
        // The second component receives the z coordinate, not a height; for example, Level3 gives
        // x -4 and z 2.
        level.forkliftPosition = new Vector2(x, z);
        level.roundData.AddRange(rounds);
        foreach (RoundData round in rounds)
        {
            // NumCrates adds up the crates in every round; for Level1 that is 2 + 1 + 1 + 0 + 0 =
            // 4, for Level2 it is 1 and for Level3 it is 2.
            level.NumCrates += round.roundCrates.Count;
        }
        return level;
    }

    private static RoundData Round(params CrateData[] crates)
    {
        RoundData round = ScriptableObject.CreateInstance<RoundData>();
        // Every round gets the same length of 30, whether or not it holds any crates.
        round.roundLength = 30;
        round.roundCrates.AddRange(crates);
        return round;
    }

    private static CrateData Crate(CrateData.CrateType type, int station, int delay)
    {
        CrateData crate = ScriptableObject.CreateInstance<CrateData>();
        crate.type = type;
        crate.ExitStation = station;
        crate.ExitDelay = delay;
        return crate;
    }

    private static void MainMenu()
    {
        // The root is named Canvas because Program.Screen reports only objects that sit under
        // objects with that name.
        Transform canvas = new GameObject("Canvas").transform;
        GameObject menuPanel = Panel("MenuPanel", canvas, true);
        GameObject levelPanel = Panel("LevelPanel", canvas, false);
        MenuScript menu = new GameObject("Menu").AddComponent<MenuScript>();
        menu.menuMusic = new AudioClip { name = "MenuMusic" };
        menu.testSound = new AudioClip { name = "TestSound" };
        menu.MenuVolume = Panel("MenuVolume", menuPanel.transform, true).AddComponent<Slider>();
        menu.SoundVolume = Panel("SoundVolume", menuPanel.transform, true).AddComponent<Slider>();
        menu.LevelPanel = levelPanel;
        menu.MenuPanel = menuPanel;
        // The count comes from a fresh Levels() list, so it follows the number of levels defined
        // there, which is 3.
        menu.numLevels = Levels().Count;
        menu.buttonLabels = new Text[4];
        for (int i = 0; i < menu.buttonLabels.Length; i++)
        {
            // Each label sits inside its own LevelButton panel under the level panel, so the
            // labels are hidden whenever the level panel is hidden.
            menu.buttonLabels[i] = Label("LevelLabel" + (i + 1), Panel("LevelButton" + (i + 1), levelPanel.transform, true).transform);
        }
        // The cast works because Panel adds a RectTransform, and that component replaces the
        // object's plain transform.
        menu.gameObject.AddComponent<MenuAnimation>().animatedImage = (RectTransform)Panel("MovingCrates", canvas, true).transform;
    }

    private static void GameScene()
    {
        Transform canvas = new GameObject("Canvas").transform;
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // This is a separate call to Levels(), so these LevelData objects are different from the
        // ones MainMenu counted.
        manager.levels = Levels();
        manager.forklift = Forklift();
        manager.levelEmpty = new GameObject("LevelEmpty").transform;
        manager.soundtrack = new List<AudioClip> { new AudioClip { name = "Track1" }, new AudioClip { name = "Track2" } };
        // Each prefab's size sets its collider; a fat crate is 1.6 wide and deep, and a tall crate
        // is 2 high.
        manager.cratePrefab = new[] { CratePrefab("NormalCrate", new Vector3(1, 1, 1)), CratePrefab("FatCrate", new Vector3(1.6f, 1, 1.6f)), CratePrefab("TallCrate", new Vector3(1, 2, 1)) };
        manager.LevelCompletePanel = Panel("LevelCompletePanel", canvas, false);
        // The timer is a child of LevelCompletePanel, so it is inactive and not reported until
        // that panel is shown.
        manager.NextLevelTimer = Label("NextLevelTimer", manager.LevelCompletePanel.transform);
        manager.InGameMenu = Panel("InGameMenu", canvas, false);
        manager.LosePanel = Panel("LosePanel", canvas, false);
        manager.WinPanel = Panel("WinPanel", canvas, false);

        UIUpdater hud = new GameObject("HUD").AddComponent<UIUpdater>();
        // The HUD texts are direct children of the canvas, so Program.Describe reports each one by
        // name while it is active.
        hud.arrivalTime = Label("ArrivalTime", canvas);
        hud.roundTime = Label("RoundTime", canvas);
        hud.boxesRemaining = Label("BoxesRemaining", canvas);
        hud.BlockedPanel = Panel("BlockedPanel", canvas, false);
        hud.LostBoxes = new Image[4];
        for (int i = 0; i < hud.LostBoxes.Length; i++)
        {
            // Each LostBox is an Image, which Describe reports as its sprite's name, or as "blank"
            // while it has no sprite.
            hud.LostBoxes[i] = Panel("LostBox" + (i + 1), canvas, true).AddComponent<Image>();
        }
        hud.LostBoxImage = new Sprite { name = "Lost" };

        RadarScript radar = hud.gameObject.AddComponent<RadarScript>();
        // Describe reports the children of RadarPanel as numbered radar dots instead of by their
        // names.
        radar.radarPanel = Panel("RadarPanel", canvas, true).transform;
        // The dot is built with no parent, so it stays outside the canvas.
        radar.radarDotPrefab = Panel("RadarDot", null, true);
        // The label must be added before Host.Prefab, because Prefab removes the whole hierarchy
        // from the scene; a label added afterwards would stay in the scene on its own.
        Label("Station", radar.radarDotPrefab.transform);
        Host.Prefab(radar.radarDotPrefab);
    }

    /// <summary>
    /// The camera looks along the forklift's local +x, where it drives; the tines are ahead of it.
    /// </summary>
    private static GameObject Forklift()
    {
        GameObject forklift = new GameObject("Forklift") { tag = "Player" };
        forklift.AddComponent<Rigidbody>();
        BoxCollider body = forklift.AddComponent<BoxCollider>();
        body.isTrigger = true;
        // The trigger box is longest along x, which is the direction the forklift drives.
        body.size = new Vector3(3, 2, 1.5f);
        // Euler(0, 90, 0) turns the camera's +z onto the forklift's +x under the left-handed rule
        // used in Math.cs.
        Place("Camera", forklift.transform, 0, 1.5f, 0).AddComponent<Camera>().transform.localRotation = Quaternion.Euler(0, 90, 0);

        ForkliftController controller = forklift.AddComponent<ForkliftController>();
        controller.Forklift = forklift.transform;
        controller.Tines = Place("Tines", forklift.transform, 1.5f, 0, 0).transform;
        controller.tinesStart = 0;
        controller.tinesEnd = 1.5f;
        controller.upRayStarts = new[] { Place("UpRay", controller.Tines, 0, 0, 0).transform };
        // The down ray starts 0.05 below the tines, and the up ray starts at the tines' origin.
        controller.downRayStarts = new[] { Place("DownRay", controller.Tines, 0, -0.05f, 0).transform };
        controller.forkliftClip = new AudioClip { name = "Tines" };
        controller.backupClip = new AudioClip { name = "Backup" };
        return forklift;
    }

    private static GameObject CratePrefab(string name, Vector3 size)
    {
        GameObject crate = new GameObject(name) { tag = "Crate", layer = 9 };
        crate.AddComponent<Rigidbody>();
        BoxCollider box = crate.AddComponent<BoxCollider>();
        // The centre is raised by half the height so the box's bottom sits at the object's origin;
        // for a tall crate the box spans y from 0 to 2.
        box.center = new Vector3(0, size.y / 2, 0);
        box.size = size;
        crate.AddComponent<CrateScript>();
        // The label is added before Host.Prefab so it leaves the scene with the prefab and is
        // copied along with it; Program.Screen reads the crate's text from this label.
        Label("Label", crate.transform);
        Host.Prefab(crate);
        return crate;
    }

    /// <summary>
    /// The inlet conveys along -x to its end at the origin; outlets W and X lie left and right of
    /// the forklift's start, Y and Z further back.
    /// </summary>
    private static void Level()
    {
        Transform level = new GameObject("Level") { tag = "Level" }.transform;
        InletScript inlet = Place("Inlet", level, 0, 0, 0).AddComponent<InletScript>();
        inlet.inletStart = Place("InletStart", inlet.transform, 6, 0, 0).transform;
        inlet.inletEnd = Place("InletEnd", inlet.transform, 0, 0, 0).transform;
        // The conveyor object starts at the same point as inletStart.
        inlet.inletConveyor = Place("InletConveyor", inlet.transform, 6, 0, 0).transform;
        inlet.blockedRays = new Transform[0];
        Transform rays = Place("BlockedRaycasters", inlet.transform, 0, -0.1f, 0).transform;
        Place("Ray", rays, 0, 0, 0.3f);
        Place("Ray", rays, 0, 0, -0.3f);
        inlet.buzzSound = new AudioClip { name = "Buzz" };

        for (int station = 0; station < 4; station++)
        {
            // The outlets are placed as follows: station 0 at (-3.5, 0, 5), station 1 at (-3.5, 0,
            // -5), station 2 at (-7.5, 0, 5) and station 3 at (-7.5, 0, -5).
            OutletScript outlet = Place("Outlet" + station, level, station < 2 ? -3.5f : -7.5f, 0, station % 2 == 0 ? 5 : -5).AddComponent<OutletScript>();
            outlet.station = station;
            BoxCollider area = outlet.gameObject.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.center = new Vector3(0, 0.5f, 0);
            // The trigger is centred 0.5 up, so it covers y from 0 to 1 over a 2 by 2 square
            // around the outlet.
            area.size = new Vector3(2, 1, 2);
            outlet.outletStart = Place("OutletStart", outlet.transform, 0, 0, 0).transform;
            // Each outlet's end lies 3 units along its local +x from its start.
            outlet.outletEnd = Place("OutletEnd", outlet.transform, 3, 0, 0).transform;
            outlet.outletConveyor = Place("OutletConveyor", outlet.transform, 0, 0, 0).transform;
            Label("Letter", outlet.transform);
        }
        Place("Sign", level, 0, 2, 8).AddComponent<BillboardScript>();
    }

    private static GameObject Place(string name, Transform parent, float x, float y, float z)
    {
        GameObject o = new GameObject(name);
        // The local position is set after parenting, so x, y and z act as offsets from the parent.
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// A UI object.
    /// </summary>
    private static GameObject Panel(string name, Transform parent, bool shown)
    {
        GameObject panel = new GameObject(name);
        // The RectTransform is added before SetParent because it replaces the plain transform;
        // parenting first would attach the transform that then gets discarded.
        panel.AddComponent<RectTransform>();
        panel.transform.SetParent(parent);
        // An inactive panel also makes everything under it inactive in the hierarchy, and so
        // hidden from FindObjectsOfType and from Screen's text entries.
        panel.SetActive(shown);
        return panel;
    }

    private static Text Label(string name, Transform parent)
    {
        return Panel(name, parent, true).AddComponent<Text>();
    }
}

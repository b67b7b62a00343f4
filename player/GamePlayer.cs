using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's start: what the Unity scene file and player would do. It makes the scene's objects
/// that the code looks up, runs the engine stand-in's frame loop and reads the player's commands:
/// wait N, tap X Y, tap PATH, drag PATH X Y, pinch in, pinch out, escape, screen, quit.
/// </summary>
public static class GamePlayer
{
    private const int DRAG_FRAMES = 12;
    private const int TAP_FRAMES = 6;

    public static void Main(string[] args)
    {
        SetUpScene(args.Length > 0 ? args[0] : null);
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Makes the scene's objects: the orthographic main camera, the cameras tagged UICamera,
    /// SpaceCamera and BgCamera, the GameObject holding Main, and the UIManager. A
    /// persistentDataPath may be given; the database comes from the package folder beside the
    /// player.
    /// </summary>
    public static void SetUpScene(string persistentDataPath)
    {
        EngineLoop.Reset();
        if (persistentDataPath != null)
        {
            Application.persistentDataPath = persistentDataPath;
        }
        EngineLoop.PrefabComponent = PrefabComponents.Contains;
        _ShapePrefabs();
        _ShapeLists();
        _ShapeMiniGames();
        _ShapeWorld();

        _MakeCamera("Main Camera", "MainCamera", new Vector3(0f, 0f, -10f), Screen.height * 0.5f);
        GameObject uiCamera = _MakeCamera("UI Camera", "UICamera", new Vector3(0f, 0f, -10f), Screen.height * 0.5f);
        uiCamera.AddComponent<UICamera>();
        _MakeCamera("Space Camera", "SpaceCamera", new Vector3(0f, 0f, -10f), 1f);
        _MakeCamera("Bg Camera", "BgCamera", new Vector3(0f, 0f, -10f), 1f);

        new GameObject("UIManager").AddComponent<UIManager>();
        new GameObject("Main").AddComponent<global::Main>();
    }

    /// <summary>The game's components that its prefabs carry, made up blank on a placeholder when the code asks for them.</summary>
    public static readonly HashSet<Type> PrefabComponents = new HashSet<Type> { typeof(CreditsCreator), typeof(HUDRootProperties), typeof(PlanetProperties), typeof(ShipProperties), typeof(SidePanelProperties), typeof(HeroPanelProperties), typeof(PlanetPanelProperties), typeof(TaskIcon), typeof(FloatyText), typeof(ArmoryPanelProperties), typeof(TradePanelProperties), typeof(ResearchPanelProperties), typeof(ManufacturePanelProperties), typeof(TravelPanelProperties), typeof(GatherPanelProperties), typeof(CombatPanelProperties), typeof(RecruitPanelProperties) };

    /// <summary>
    /// What the game's code tells of its prefabs' shape beyond their parts' names, which a
    /// placeholder's blank parts lack (each sits right under the root at a spot of its own, with a
    /// box of one unit). The side list's panel area, which lays out the hero panels and hides those
    /// outside its box, sits in the panel that slides in from the left edge (HUDManager.HideList
    /// moves that panel alone, 403 to the left), as wide as that slide and as tall as the screen.
    /// A window's scroll-down button (and its second list's, the Alt one) sits in the group that its
    /// scene hides with the slider when nothing scrolls (the scenes' _SliderSetActive), not right
    /// under the window's root. Each of the ship's idle spots has its bed's back and front, "bg"
    /// and "fg" (ShipProperties.IdleBgs and IdleFgs, which GameManager reads beside IdlePositions).
    /// A planet's label has an icon for each of its six building slots (PlanetTappable's task icons).
    /// The fight's gauge runs from its BarStart to its BarEnd, 720 apart: EventTCombat lays its
    /// twenty slices out from BarStart, each a twentieth of that, the first's middle 18 past it.
    /// The save slots' autosave button starts hidden, shown by SaveslotScene only when an autosave
    /// exists, and an empty slot's label reads the default that the scene keeps, "New game".
    /// </summary>
    private static void _ShapePrefabs()
    {
        Transform taskIcons = Resources.Load<GameObject>("Map/Prefabs/PlanetLabel").transform.Find("Label/IconRoot");
        for (int i = 1; i <= 6; ++i)
        {
            taskIcons.Find("Icon" + i).GetComponent<SpriteRenderer>();
        }

        ShipProperties ship = Resources.Load<GameObject>("Ship/Prefabs/Ship").GetComponent<ShipProperties>();
        foreach (string part in new[] { "bg", "fg" })
        {
            SpriteRenderer[] parts = new SpriteRenderer[ship.IdlePositions.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                parts[i] = ship.IdlePositions[i].Find(part).GetComponent<SpriteRenderer>();
            }
            typeof(ShipProperties).GetField("m_idle" + char.ToUpper(part[0]) + part.Substring(1) + "s", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ship, parts);
        }

        Transform slots = Resources.Load<GameObject>("SaveSlot/Prefabs/Root").transform;
        slots.Find("SaveSlotAuto Button").gameObject.SetActive(false);
        slots.Find("SaveSlot1 Button/Text").GetComponent<TextMesh>().text = "New game";
        slots.Find("SaveSlot2 Button/Text").GetComponent<TextMesh>().text = "New game";

        SidePanelProperties list = Resources.Load<GameObject>("QuickInfo/Prefabs/unit_list").GetComponent<SidePanelProperties>();
        list.PanelTransform.SetParent(list.LeftTransform, false);
        list.PanelTransform.localPosition = new Vector3(201.5f, 0f, 0f);
        list.PanelTransform.GetComponent<BoxCollider2D>().size = new Vector2(403f, Screen.height);

        foreach (KeyValuePair<string, Type> window in ScrollWindows)
        {
            Transform root = Resources.Load<GameObject>(window.Key).transform;
            Transform down = (Transform)window.Value.GetProperty("ScrollDownButtonTransform").GetValue(root.GetComponent(window.Value));
            down.SetParent(root.Find("Scroll Buttons"), false);
            PropertyInfo alt = window.Value.GetProperty("AltScrollDownButtonTransform");
            if (alt != null)
            {
                ((Transform)alt.GetValue(root.GetComponent(window.Value))).SetParent(root.Find("Alt Scroll Buttons"), false);
            }
        }

        Transform gauge = Resources.Load<GameObject>("MiniGames/Combat/Prefabs/Root").transform.Find("CombatGauge");
        gauge.Find("BarStart").localPosition = new Vector3(-360f, 0f, 0f);
        gauge.Find("BarEnd").localPosition = new Vector3(360f, 0f, 0f);
    }

    /// <summary>
    /// The windows' lists (the task windows', the combat list's, the encyclopedia's, the
    /// achievements', the inventory's, the notification log's and the result pane's) show only
    /// the entries inside their area's box, which a blank part has of one unit, holding none: each
    /// area is given half the screen's height, room for a few entries with their parts on the
    /// screen.
    /// </summary>
    private static void _ShapeLists()
    {
        foreach (string path in new[] { "Achievements/Prefabs/Root", "Encyclopedia/Prefabs/Root", "Inventory/Prefabs/Root" })
        {
            _ShapeList(Resources.Load<GameObject>(path).transform.Find("Center/Slider Root/Panel"));
        }
        foreach (string path in new[] { "Notifications/Prefabs/Big", "Notifications/Prefabs/Results" })
        {
            _ShapeList(Resources.Load<GameObject>(path).transform.Find("Slider Root/Panel"));
        }
        _ShapeList(Resources.Load<GameObject>("Panels/Combat/Prefabs/Combat Root").GetComponent<CombatPanelProperties>().PanelTransform);
        foreach (string path in new[] { "Panels/Equip/Prefabs/Armory Root", "Panels/Equip/Prefabs/Equip Root" })
        {
            _ShapeList(Resources.Load<GameObject>(path).GetComponent<ArmoryPanelProperties>().PanelTransform);
        }
        _ShapeList(Resources.Load<GameObject>("Panels/Special/Prefabs/Special Root").GetComponent<GatherPanelProperties>().ReqPanelTransform);
        _ShapeList(Resources.Load<GameObject>("Panels/Trade/Prefabs/Trade Root").GetComponent<TradePanelProperties>().PanelTransform);
        _ShapeList(Resources.Load<GameObject>("Panels/Research/Prefabs/Research Root").GetComponent<ResearchPanelProperties>().PanelTransform);
        _ShapeList(Resources.Load<GameObject>("Panels/Manufacture/Prefabs/Manufacture Root").GetComponent<ManufacturePanelProperties>().PanelTransform);
    }

    private static void _ShapeList(Transform area)
    {
        area.GetComponent<BoxCollider2D>().size = new Vector2(1f, Screen.height * 0.5f);
    }

    /// <summary>The window prefabs with grouped scroll buttons, and the properties that name their parts.</summary>
    public static readonly Dictionary<string, Type> ScrollWindows = new Dictionary<string, Type> { { "Panels/Gather/Prefabs/Gather Root", typeof(GatherPanelProperties) }, { "Panels/Combat/Prefabs/Combat Root", typeof(CombatPanelProperties) }, { "Panels/Equip/Prefabs/Armory Root", typeof(ArmoryPanelProperties) }, { "Panels/Equip/Prefabs/Equip Root", typeof(ArmoryPanelProperties) }, { "Panels/Special/Prefabs/Special Root", typeof(GatherPanelProperties) }, { "Panels/Trade/Prefabs/Trade Root", typeof(TradePanelProperties) }, { "Panels/Research/Prefabs/Research Root", typeof(ResearchPanelProperties) }, { "Panels/Manufacture/Prefabs/Manufacture Root", typeof(ManufacturePanelProperties) } };

    /// <summary>
    /// The parts that the minigames walk through as children rather than look up by name: the
    /// tap-tile game's tiles under "Tiles/Tappable", fifteen (the tutorial points at the eleventh
    /// and the fifteenth, TutorialManager._TutGatherMinigame4), and its pouch's "RewardTile"
    /// children under "Rewards", four (the most resources a gather task holds, NewGather.MAX_NODES).
    /// </summary>
    private static void _ShapeMiniGames()
    {
        Transform tapTile = Resources.Load<GameObject>("MiniGames/TapTile/Prefabs/Root").transform;
        for (int i = 1; i <= 15; ++i)
        {
            tapTile.Find("Tiles/Tappable/Tile" + i);
        }
        for (int i = 1; i <= 4; ++i)
        {
            tapTile.Find("Rewards/Pouch" + i).name = "RewardTile";
        }
    }

    private const string SHIP_PREFAB = "Ship/Prefabs/Ship";

    /// <summary>The planet prefabs that the map makes (ResourceLoader.ObjectID), and the ship's.</summary>
    private static readonly string[] s_worldPrefabs = { "Planet/Prefabs/Tutorial/000_Earth", "Planet/Prefabs/Tutorial/001_Mars", "Planet/Prefabs/Tutorial/002_Neptune", SHIP_PREFAB };

    /// <summary>A planet's buildings (PlanetProperties' structs) and the ship's (ShipProperties'), the most used first.</summary>
    private static readonly string[] s_planetBuildings = { "gather", "trade", "recruit", "combat", "special", "idle", "gather2", "combat2", "combat3", "combat4", "combat5", "special2", "special3", "special4", "special5" };
    private static readonly string[] s_shipBuildings = { "research", "armory", "manufacture" };

    /// <summary>
    /// The buildings' spots around their planet, in world units: a ring at 300, then farther ones.
    /// The spots that the database's buildings take keep clear of the neighbouring planets' boxes,
    /// which the planet view also shows.
    /// </summary>
    private static readonly Vector2[] s_buildingSpots = { new Vector2(300f, 0f), new Vector2(300f, -300f), new Vector2(0f, -300f), new Vector2(0f, 300f), new Vector2(-300f, 300f), new Vector2(-300f, 0f), new Vector2(-300f, -300f), new Vector2(300f, 300f), new Vector2(0f, -600f), new Vector2(0f, 600f), new Vector2(-300f, -600f), new Vector2(300f, 600f), new Vector2(600f, -300f), new Vector2(300f, -600f), new Vector2(-300f, 600f) };

    /// <summary>
    /// The world's tappable objects get boxes that a finger hits at the view where they are
    /// tapped. A planet and the ship are tapped in the galaxy view (ten world units a pixel): a box
    /// of 360, under the 500 between the nearest planets. Their buildings are tapped in the planet
    /// view (2.5 a pixel; the ship's view 2.125): a box of 200 each, at spots around the planet
    /// outside its box, clear of each other and of the screen's left part that the unit list
    /// covers. The ship's buildings are its lab, armory and factory and its beds' backs ("bg",
    /// ShipProperties.IdleBgs), whose bed spots take the remaining spots.
    /// </summary>
    private static void _ShapeWorld()
    {
        foreach (string path in s_worldPrefabs)
        {
            Transform root = Resources.Load<GameObject>(path).transform;
            root.GetComponent<BoxCollider2D>().size = new Vector2(360f, 360f);
            List<Transform> spots = new List<Transform>(), boxes = new List<Transform>();
            foreach (string name in path == SHIP_PREFAB ? s_shipBuildings : s_planetBuildings)
            {
                spots.Add(root.Find(name));
                boxes.Add(root.Find(name));
            }
            if (path == SHIP_PREFAB)
            {
                ShipProperties ship = root.GetComponent<ShipProperties>();
                for (int i = 0; i < ship.IdlePositions.Length; ++i)
                {
                    spots.Add(ship.IdlePositions[i]);
                    boxes.Add(ship.IdleBgs[i].transform);
                    ship.IdleBgs[i].transform.localPosition = Vector3.zero;
                    ship.IdleFgs[i].transform.localPosition = Vector3.zero;
                }
            }
            for (int i = 0; i < spots.Count; ++i)
            {
                spots[i].localPosition = s_buildingSpots[i];
                boxes[i].GetComponent<BoxCollider2D>().size = new Vector2(200f, 200f);
            }
        }
    }

    private static GameObject _MakeCamera(string name, string tag, Vector3 position, float size)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = size;
        return go;
    }

    /// <summary>Reads commands until quit, the end of the input, or the game's own quit.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (line == "quit")
            {
                break;
            }
            Do(line, output);
        }
    }

    /// <summary>One command of the player. An unknown command or path is said and the game goes on.</summary>
    public static void Do(string line, TextWriter output)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        float x, y;
        switch (words[0])
        {
            case "wait":
                int frames;
                if (words.Length == 2 && int.TryParse(words[1], out frames))
                {
                    Wait(frames);
                    return;
                }
                break;
            case "tap":
                if (words.Length == 3 && _Number(words[1], out x) && _Number(words[2], out y))
                {
                    Tap(new Vector2(x, y));
                    return;
                }
                GameObject target = FindObject(rest);
                if (target == null)
                {
                    output.WriteLine("no such object: " + rest);
                    return;
                }
                Tap(ScreenPoint(target));
                return;
            case "drag":
                if (words.Length >= 4 && _Number(words[words.Length - 2], out x) && _Number(words[words.Length - 1], out y))
                {
                    string path = string.Join(" ", words, 1, words.Length - 3);
                    GameObject dragged = FindObject(path);
                    if (dragged == null)
                    {
                        output.WriteLine("no such object: " + path);
                        return;
                    }
                    Drag(ScreenPoint(dragged), new Vector2(x, y));
                    return;
                }
                break;
            case "pinch":
                if (rest == "in" || rest == "out")
                {
                    Pinch(rest == "in");
                    return;
                }
                break;
            case "escape":
                Input.QueueKey(KeyCode.Escape);
                Wait(1);
                return;
            case "screen":
                output.Write(DescribeScreen());
                return;
        }
        output.WriteLine("unknown command: " + line);
    }

    private static bool _Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    public static void Wait(int frames)
    {
        for (int i = 0; i < frames && !EngineLoop.QuitRequested; ++i)
        {
            EngineLoop.Frame();
        }
    }

    /// <summary>A finger down at the point, held there a few frames as a finger is, then up.</summary>
    public static void Tap(Vector2 point)
    {
        Input.QueueTouches(_Touch(point, Vector2.zero, TouchPhase.Began));
        for (int i = 1; i < TAP_FRAMES; ++i)
        {
            Input.QueueTouches(_Touch(point, Vector2.zero, TouchPhase.Stationary));
        }
        Input.QueueTouches(_Touch(point, Vector2.zero, TouchPhase.Ended));
        Wait(TAP_FRAMES + 1);
    }

    /// <summary>A finger down at from, moved to to over several frames, then up.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        Input.QueueTouches(_Touch(from, Vector2.zero, TouchPhase.Began));
        Vector2 step = (to - from) * (1f / DRAG_FRAMES);
        for (int i = 1; i <= DRAG_FRAMES; ++i)
        {
            Input.QueueTouches(_Touch(from + step * i, step, TouchPhase.Moved));
        }
        Input.QueueTouches(_Touch(to, Vector2.zero, TouchPhase.Stationary));
        Input.QueueTouches(_Touch(to, Vector2.zero, TouchPhase.Ended));
        Wait(DRAG_FRAMES + 3);
    }

    /// <summary>Two fingers down about the screen's middle, moved apart (in) or together (out) over several frames, then up.</summary>
    public static void Pinch(bool apart)
    {
        Vector2 middle = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        Vector2 from = apart ? new Vector2(50f, 50f) : new Vector2(250f, 250f);
        Vector2 step = (apart ? new Vector2(200f, 200f) : new Vector2(-200f, -200f)) * (1f / DRAG_FRAMES);
        for (int i = 0; i <= DRAG_FRAMES + 1; ++i)
        {
            Vector2 offset = from + step * Math.Min(i, DRAG_FRAMES);
            TouchPhase phase = i == 0 ? TouchPhase.Began : i > DRAG_FRAMES ? TouchPhase.Ended : TouchPhase.Moved;
            Vector2 delta = phase == TouchPhase.Moved ? step : Vector2.zero;
            Input.QueueTouches(_Touch(middle + offset, delta, phase), _Touch(middle - offset, delta * -1f, phase, 1));
        }
        Wait(DRAG_FRAMES + 2);
    }

    private static Touch _Touch(Vector2 position, Vector2 delta, TouchPhase phase, int finger = 0)
    {
        Touch touch = new Touch();
        touch.fingerId = finger;
        touch.position = position;
        touch.deltaPosition = delta;
        touch.deltaTime = Time.deltaTime;
        touch.phase = phase;
        touch.tapCount = 1;
        return touch;
    }

    /// <summary>The active object at that path from a root, or whose path ends with it (its name alone, say).</summary>
    public static GameObject FindObject(string path)
    {
        foreach (GameObject go in EngineLoop.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            string full = PathOf(go);
            if (full == path || full.EndsWith("/" + path))
            {
                return go;
            }
        }
        return null;
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.name + "/" + path;
        }
        return path;
    }

    /// <summary>Where the object shows on the screen: the game's world (the planets, their
    /// buildings and the heroes on them, under "World") through the space camera, the rest (the
    /// scenes' UI and the HUD) through the UI camera.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        string tag = "UICamera";
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.name == "World")
            {
                tag = "SpaceCamera";
            }
        }
        GameObject cameraObj = GameObject.FindGameObjectWithTag(tag);
        Vector3 screen = cameraObj.GetComponent<Camera>().WorldToScreenPoint(go.transform.position);
        return new Vector2(screen.x, screen.y);
    }

    /// <summary>The active objects, one line each: path, screen position and any text shown.</summary>
    public static string DescribeScreen()
    {
        StringWriter text = new StringWriter();
        foreach (GameObject go in EngineLoop.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Vector2 point = ScreenPoint(go);
            text.Write(PathOf(go) + " (" + point.x.ToString("F1", CultureInfo.InvariantCulture) + ", " + point.y.ToString("F1", CultureInfo.InvariantCulture) + ")");
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null && !string.IsNullOrEmpty(mesh.text))
            {
                text.Write(" \"" + mesh.text.Replace("\n", "\\n") + "\"");
            }
            text.WriteLine();
        }
        return text.ToString();
    }
}

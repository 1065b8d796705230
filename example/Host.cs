// The host: it does the engine's part for the game's scripts. It builds the garage and race scenes
// (objects, sounds and materials are blank placeholders with names: there is no art), runs frames,
// hands on the player's typed input and tells what changed on screen. It holds no game rules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up the engine once in the constructor: empty prefs, the four level names, Load as the level
/// loader, the run-long vehicles and materials, and the globalcontrol object. Run then turns each
/// typed line into engine input and one or more frames. Level loads go through Load, whether a
/// command asks for one or the game calls Application.LoadLevel and Engine.Frame hands the name
/// back. Load builds the scene's objects by hand and takes a fresh snapshot. After each command,
/// Screen prints the queued engine events and notes, then only those object, text and colour lines
/// that differ from the previous snapshot. It also prints the IMGUI line when that changed.
/// </summary>
public class Host
{
    /// <summary>
    /// Index i names vehicles[i]. The garage uses the first six entries, "RWD Car" to "Small Car",
    /// and gives each dummy car the same name as its vehicle.
    /// </summary>
    public static readonly string[] vehicleNames = { "RWD Car", "FWD Car", "Bike", "MonoWheel", "4WD Truck", "Limousine", "Small Car", "Monster Truck 4", "3 Wheeler #1", "3 Wheeler #2", "Dragster", "Tank", "Double Bus" };

    // Kept for the whole run, as Unity keeps prefabs and materials across levels.
    public readonly GameObject[] vehicles = new GameObject[vehicleNames.Length];

    /// <summary>
    /// Named Car1 to Car6 by the constructor. The same six objects go to the garage's
    /// VehicleSelection and the race's GameController, and every snapshot lists their colours, so a
    /// recolour in either scene shows up.
    /// </summary>
    public readonly Material[] carMaterials = new Material[6];

    public readonly Material wheel = new Material("Wheel");

    public readonly GameObject globalcontrol = new GameObject("globalcontrol");

    /// <summary>
    /// The last snapshot, keyed by GameObject, TextMesh, Text or Material. Screen compares the
    /// current state against it and then replaces it.
    /// </summary>
    private Dictionary<object, string> screen = new Dictionary<object, string>();

    /// <summary>
    /// The IMGUI line as last reported. It is printed again only when it differs.
    /// </summary>
    private string gui = "";

    /// <summary>
    /// Messages from Load, printed and emptied by the next Screen.
    /// </summary>
    private StringBuilder notes = new StringBuilder();

    public Host()
    {
        // PlayerPrefs and Time are static, so both are reset here. Otherwise a second Host in the
        // same process would see the first one's saves and time scale, and Frame multiplies
        // deltaTime by that scale.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        // The order is the build index. Application.loadedLevel returns the position of
        // Engine.level here, so Race is 3, and the constructor's unnamed scene gives -1.
        Engine.levels = new[] { "Main", "LevelSelection", "Garage", "Race" };
        // Engine.Frame calls this at the end of a frame in which the game called
        // Application.LoadLevel.
        Engine.loader = Load;
        for (int i = 0; i < vehicles.Length; i++)
        {
            vehicles[i] = Obj(vehicleNames[i], null, "Player");
            vehicles[i].AddComponent<VehicleParent>();
            vehicles[i].AddComponent<Damage>();
            // The drive command finds the object tagged Player and sets the speed on its
            // Waypoints. If that component is missing, drive only runs frames.
            vehicles[i].AddComponent<Waypoints>().enabled = false;
            vehicles[i].AddComponent<Rigidbody>().isKinematic = true;
        }
        for (int i = 0; i < carMaterials.Length; i++)
        {
            carMaterials[i] = new Material("Car" + (i + 1));
        }
        // ToArray hands ControlScript its own array holding the same vehicle references.
        globalcontrol.AddComponent<ControlScript>().vehicles = vehicles.ToArray();
        // NewScene replaces the engine's object list with an empty one, so nothing built above
        // stays registered. The garage puts the first six vehicles back with Engine.Add.
        Engine.NewScene(null);
    }

    /// <summary>
    /// Searches only the current scene's list, and the first match in list order wins. Returns null
    /// if there is no match. Names can repeat; for example, each garage dummy car shares its
    /// vehicle's name.
    /// </summary>
    public static GameObject Named(string name) => Engine.objects.Find(o => o.name == name);

    // One typed command (README); returns what changed on screen.
    public string Run(string line)
    {
        // Splits at the first space only, so "drive 40 3" gives command "drive" and arg "40 3". An
        // empty line gives command "" and falls to default.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "garage":
                // Load called directly skips Frame's own "level" event, so this logs it. The frame
                // that follows runs Start on the new scene's behaviours.
                Engine.events.Add("level Garage");
                Load("Garage");
                Engine.Frame();
                break;
            case "race":
                // Stored before Load so the race scene can read it. No frame runs here, so the
                // race's Start calls happen on the next command's frame.
                PlayerPrefs.SetString("RaceType", arg);
                Engine.events.Add("level Race");
                Load("Race");
                break;
            case "click":
                // Frame clears pointer afterwards, so the click lasts exactly one frame. An
                // unknown name gives null, and then nothing registers as clicked.
                Engine.pointer = Named(arg);
                Engine.Frame();
                break;
            case "gui":
                Engine.guiPress = arg;
                Engine.Frame();
                break;
            case "slide":
                if (!Number(arg, out float value))
                {
                    // A bad number prints the usage text and runs no frame.
                    goto default;
                }
                Engine.slide = value;
                Engine.Frame();
                break;
            case "key":
                // Names that are not KeyCode members are passed on as button names for
                // Input.GetButtonDown. Enum.TryParse also accepts numeric text such as "27".
                if (Enum.TryParse(arg, out KeyCode key))
                {
                    Engine.key = key;
                }
                else
                {
                    Engine.button = arg;
                }
                Engine.Frame();
                break;
            case "drive":
                string[] values = arg.Split(' ');
                // Needs two numbers; further words are ignored. For example, "drive 40 3" gives
                // speed 40 for 3 seconds.
                if (values.Length < 2 || !Number(values[0], out float speed) || !Number(values[1], out float seconds))
                {
                    goto default;
                }
                Waypoints car = GameObject.FindGameObjectWithTag("Player")?.GetComponent<Waypoints>();
                if (car != null)
                {
                    car.speed = speed;
                }
                // Run rounds seconds/0.02 to a frame count, so 3 seconds is 150 frames.
                Engine.Run(seconds);
                if (car != null)
                {
                    // Reset so the car does not keep moving during later commands.
                    car.speed = 0f;
                }
                break;
            case "wait":
                if (!Number(arg, out float time))
                {
                    goto default;
                }
                // For example, 0.5 seconds is 25 frames. A negative time runs none.
                Engine.Run(time);
                break;
            default:
                return "? garage, race normal|rival, click NAME, gui LABEL, slide VALUE, key NAME, drive SPEED SECONDS, wait SECONDS\n";
        }
        return Screen();
    }

    /// <summary>
    /// Uses the invariant culture, so "1.5" parses the same under any machine locale.
    /// NumberStyles.Float allows a sign, a decimal point and an exponent, but not thousands
    /// separators.
    /// </summary>
    private static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    public void Load(string level)
    {
        // NewScene drops the previous scene's objects and coroutines before anything is built.
        Engine.NewScene(level);
        if (level == "Garage")
        {
            Garage();
        }
        else if (level == "Race")
        {
            Race();
        }
        else
        {
            // Main and LevelSelection get an empty scene and a note.
            notes.AppendLine("(no scene here for " + level + ": type garage or race)");
        }
        // The freshly built scene becomes the baseline, so the next Screen lists only what its
        // frames changed.
        screen = Snapshot();
    }

    private string Screen()
    {
        StringBuilder text = new StringBuilder();
        // Events come first, then notes. Both are cleared so each is reported once.
        Engine.events.ForEach(e => text.AppendLine(e));
        Engine.events.Clear();
        text.Append(notes);
        notes.Clear();
        Dictionary<object, string> now = Snapshot();
        foreach (KeyValuePair<object, string> pair in now)
        {
            // A known entry prints when its line changed. A new entry prints unless it begins with
            // "hidden". For example, an object created inactive stays silent until it turns
            // active, then prints as "shown NAME".
            if (screen.TryGetValue(pair.Key, out string before) ? before != pair.Value : !pair.Value.StartsWith("hidden"))
            {
                text.AppendLine(pair.Value);
            }
        }
        screen = now;
        // Engine.gui is cleared at the start of every frame, so this is the last frame's drawing.
        // For example, a label "Hi" and a button "Go" join as "Hi | [Go]".
        string drawn = string.Join(" | ", Engine.gui);
        if (drawn != gui)
        {
            text.AppendLine("gui: " + drawn);
        }
        gui = drawn;
        return text.ToString();
    }

    /// <summary>
    /// Each TextMesh and Text gets its own entry keyed by the component. That way a text change
    /// reports separately from its object's visibility.
    /// </summary>
    private Dictionary<object, string> Snapshot()
    {
        Dictionary<object, string> now = new Dictionary<object, string>();
        foreach (GameObject o in Engine.objects)
        {
            // Uses activeSelf, so a child of a hidden parent still reads "shown".
            now[o] = (o.activeSelf ? "shown " : "hidden ") + o.name;
            if (o.GetComponent<TextMesh>() is TextMesh mesh)
            {
                now[mesh] = o.name + ": " + mesh.text;
            }
            if (o.GetComponent<Text>() is Text label)
            {
                now[label] = o.name + ": " + label.text;
            }
        }
        // Append adds the wheel material to the six car materials, giving seven colour lines.
        foreach (Material material in carMaterials.Append(wheel))
        {
            now[material] = material.name + " colour " + material.color;
        }
        return now;
    }

    private static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    private static GameObject Button(string name, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject button = Obj(name, parent, tag, active);
        button.AddComponent<Collider>();
        button.AddComponent<SpriteRenderer>();
        return button;
    }

    /// <summary>
    /// A null tag gives each button its own name as its tag, as in the Footer row. Otherwise all
    /// the buttons share the tag given; for example, every SelectCar button is tagged "ShowCar".
    /// </summary>
    private static Transform Row(string name, string tag, params string[] buttons)
    {
        Transform row = Obj(name).transform;
        foreach (string button in buttons)
        {
            Button(button, row, tag ?? button);
        }
        return row;
    }

    /// <summary>
    /// The dialog starts hidden. Its children are Buttons, and the callers fetch them afterwards by
    /// name with Named.
    /// </summary>
    private static GameObject Dialog(string name, params string[] children)
    {
        GameObject dialog = Obj(name, null, "Untagged", false);
        dialog.AddComponent<Animation>();
        foreach (string child in children)
        {
            Button(child, dialog.transform).AddComponent<Animation>();
        }
        return dialog;
    }

    private static TextMesh TextMesh(string name, Transform parent = null) => Obj(name, parent).AddComponent<TextMesh>();

    private void Garage()
    {
        GameObject garage = Obj("Garage");
        garage.AddComponent<AudioSource>();
        VehicleSelection selection = garage.AddComponent<VehicleSelection>();
        selection.globalcontrol = globalcontrol.transform;
        selection.followMe = Obj("followMe").transform;
        selection.upgrade = new AudioClip("upgrade");
        selection.error = new AudioClip("error");
        selection.adio = new AudioClip("camera");
        selection.hideSpecs = Button("hideSpecs").transform;
        selection.showSpecs = Button("showSpecs", null, "Untagged", false).transform;
        selection.SpecsAnimationObject = Obj("Specs").transform;
        selection.SpecsAnimationObject.gameObject.AddComponent<Animation>();
        selection.SpecsBars = Row("SpecsBars", "Untagged", "SpeedBar", "AccelerationBar", "HandlingBar", "StrengthBar");
        selection.wheelmaterial = wheel;
        selection.carmaterial = carMaterials;
        selection._FooterDetail = Row("Footer", null, "ClickCar", "ClickDisk", "ClickColor", "ClickNeon");
        foreach (string tab in new[] { "ClickCar", "ClickDisk", "ClickColor", "ClickNeon" })
        {
            // The tab buttons must already exist in this scene for Named to find them. Each mark
            // becomes a child of its tab.
            Obj(tab + "Mark", Named(tab).transform);
        }
        selection._CarFooterDetail = Row("Cars", "ShowCar", "SelectCar1", "SelectCar2", "SelectCar3", "SelectCar4", "SelectCar5", "SelectCar6");
        selection._CarDisksFooterDetail = Row("Disks", "ShowDisk", "Disk0", "Disk1", "Disk2", "Disk3", "Disk4", "Disk5");
        selection._CarColorsFooterDetail = Row("Colors", "ShowColor", "Color0", "Color1", "Color2", "Color3", "Color4", "Color5");
        selection._CarNeonsFooterDetail = Row("Neons", "ShowNeon", "Neon0", "Engine", "Nitrous", "Fire", "Armour", "Neon5");
        selection.switchtocapture = Button("switchtocapture").transform;
        Obj("specsMode", selection.switchtocapture);
        Obj("captureMode", selection.switchtocapture, "Untagged", false);
        Button("capture");
        selection.unlockmee = Obj("unlockmee");
        selection.loading = Obj("loading", null, "Untagged", false);
        selection.HudCamera = Obj("HudCamera").AddComponent<Camera>();
        selection.leftButton = Button("leftButton");
        selection.rightButton = Button("rightButton");
        selection.backButton = Button("BACK-01");
        selection.selectButton = Button("selectButton");
        selection.totalEarningTxt = TextMesh("totalEarning").gameObject;
        selection.lockedImage = Obj("lockedImage", null, "Untagged", false);
        TextMesh("lockPrice", selection.lockedImage.transform);
        selection.cashDialog = Dialog("cashDialog", "cashDialogButton", "cashMessage");
        selection.cashDialogButton = Named("cashDialogButton");
        selection.unlockDialog = Dialog("unlockDialog", "unlockDialogYesButton", "unlockDialogNoButton", "unlockMessage");
        selection.unlockDialogYesButton = Named("unlockDialogYesButton");
        selection.unlockDialogNoButton = Named("unlockDialogNoButton");
        selection.List = vehicles.Take(6).ToArray();
        selection.dumycars = new Transform[6];
        // Only vehicle 0 and its dummy start shown. Engine.Add registers each vehicle and its
        // children into the new scene's list.
        for (int i = 0; i < 6; i++)
        {
            Engine.Add(vehicles[i]);
            vehicles[i].SetActive(i == 0);
            selection.dumycars[i] = Obj(vehicleNames[i], null, "Untagged", i == 0).transform;
        }
        string[] upgrades = { "Engine", "Nitrous", "Fire", "Armour" };
        // ToArray runs TextMesh once per upgrade, in the order Engine, Nitrous, Fire, Armour, so
        // price[0] is EnginePrice.
        selection.price = upgrades.Select(u => TextMesh(u + "Price").transform).ToArray();
        selection.level = upgrades.Select(u => TextMesh(u + "Level").transform).ToArray();
    }

    private void Race()
    {
        GameController game = Obj("GameController", null, "GameController").AddComponent<GameController>();
        game.playerPosition = Obj("SpawnPoint").transform;
        game.track = Obj("Tracks").transform;
        game.startPos = Obj("Starts").transform;
        game.map = Obj("Maps").transform;
        // Nine hidden tracks, each with twelve waypoints 30 degrees apart on a circle of radius
        // 150 centred at x = t*1000. For example, t=1, w=3 gives angle pi/2, so the waypoint sits
        // at about (1000, 0, 150).
        for (int t = 0; t < 9; t++)
        {
            Transform track = Obj("Track" + (t + 1), game.track, "Untagged", false).transform;
            for (int w = 0; w < 12; w++)
            {
                double angle = w * Math.PI / 6;
                Obj("Waypoint" + w, track).transform.position = new Vector3(t * 1000 + 150f * (float)Math.Cos(angle), 0f, 150f * (float)Math.Sin(angle));
            }
            Transform start = Obj("Start" + (t + 1), game.startPos).transform;
            for (int s = 0; s < 4; s++)
            {
                // The slots sit at Waypoint0's x, 8 apart along z, so slot 3 is at z = -34.
                Obj("Slot" + s, start).transform.position = new Vector3(t * 1000 + 150f, 0f, -10f - 8f * s);
            }
            Obj("Map" + (t + 1), game.map, "Untagged", false);
        }
        game.perkPos = Obj("Perks").transform;
        game.perkPos.gameObject.AddComponent<WPSetting>().enabled = false;
        for (int p = 0; p < 10; p++)
        {
            Obj("Perk" + p, game.perkPos, "Untagged", false).transform.position = new Vector3(0f, 1f, 0f);
        }
        game.enemyVehical = new Transform[3];
        // Three hidden rivals. Each has a child driver whose Waypoints speed is 40, 45 or 50.
        for (int r = 0; r < 3; r++)
        {
            game.enemyVehical[r] = Obj("RivalCar" + (r + 1), null, "Untagged", false).transform;
            GameObject car = Obj("RivalDriver", game.enemyVehical[r]);
            Waypoints waypoints = car.AddComponent<Waypoints>();
            waypoints.enabled = false;
            waypoints.speed = 40f + 5f * r;
            car.AddComponent<Rigidbody>().isKinematic = true;
        }
        game.timestart = Obj("Timer").transform;
        game.timestart.gameObject.AddComponent<timer>().enabled = false;
        game.timestart.gameObject.AddComponent<Text>();
        game.gameOver = Obj("GameOver", null, "Untagged", false).transform;
        for (int row = 0; row < 15; row++)
        {
            // Rows 0 to 11 cycle Place, Name and Time for four places; for example, row 7 gives
            // "Name3". Rows 12 to 14 become Results12 to Results14.
            string name = row < 12 ? new[] { "Place", "Name", "Time" }[row % 3] + (row / 3 + 1) : "Results" + row;
            Obj(name, game.gameOver, "Untagged", false).AddComponent<Text>();
        }
        // Child 14 is Results14, the last of the fifteen rows created above.
        Obj("Earnings", game.gameOver.GetChild(14)).AddComponent<Text>();
        game.posText = Obj("Position").AddComponent<Text>();
        game.raceText = TextMesh("Countdown", Obj("RaceCanvas").transform);
        game.carmaterial = carMaterials;
        game.wheelmaterial = wheel;
        Obj("ResultsPanel", Obj("CanvasCamera").transform, "Untagged", false);
        GameObject mainCam = Obj("MainCamera");
        mainCam.AddComponent<CameraScript>();
        GameObject hud = Obj("HUD", null, "Untagged", false);
        hud.AddComponent<HUDScript>();
        hud.AddComponent<Text>();
        // The copy carries this scene's spawn point, camera and HUD, while globalcontrol itself
        // stays unchanged for later races. MonoBehaviour.CopyTo clears started, so the copy's
        // Start runs again.
        GameObject control = (GameObject)UnityEngine.Object.Instantiate(globalcontrol, Vector3.zero, Quaternion.identity);
        ControlScript script = control.GetComponent<ControlScript>();
        script.spawnPointSet = game.playerPosition;
        script.mainCam = mainCam.transform;
        script.hud = hud.transform;
    }
}

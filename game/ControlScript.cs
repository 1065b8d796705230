/*
 * Central controller for the vehicle demo scene. Start copies inspector-set input names, the spawn
 * point, the camera, HUD materials, units and tire-mark settings into static fields that can be
 * read without an instance, and caches the camera and HUD components. Update publishes millisecond
 * frame deltas, reloads the level on restart, and puts a fallen vehicle back at the spawn point.
 * OnGUI draws a time-scale slider and, until a vehicle exists, a selection menu; when vehicleIndex
 * is not -1 it instantiates the chosen prefab, applies shift and boost settings, and points the
 * camera and HUD at it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ControlScript : MonoBehaviour
{
    /// <summary>
    /// Frame time in milliseconds scaled by Time.timeScale, set each Update; for example, 0.016 s
    /// at timeScale 0.5 gives 8.
    /// </summary>
    [NonSerialized]
    public static float delta;

    /// <summary>
    /// Frame time in milliseconds, ignoring timeScale.
    /// </summary>
    [NonSerialized]
    public static float frameDelta;

    /// <summary>
    /// Time.fixedDeltaTime times 100, set each FixedUpdate; while OnGUI keeps fixedDeltaTime at
    /// timeScale * 0.01, this equals timeScale, so it is 1 at full speed.
    /// </summary>
    [NonSerialized]
    public static float fixedDelta;

    /// <summary>
    /// When true, OnGUI neither draws the menu nor spawns anything, and Update turns the HUD on
    /// once the camera has a target.
    /// </summary>
    public bool noMenu = false;

    public bool noHud = false;

    /// <summary>
    /// Prefab picked from vehicles; it stays null until a spawn, and once it is non-null the menu
    /// is hidden and no further spawns happen.
    /// </summary>
    private GameObject vehicle;

    /// <summary>
    /// Boxed int compared and unboxed through Boo runtime helpers; -1 means nothing is chosen.
    /// </summary>
    private object vehicleIndex;

    /// <summary>
    /// Spawned instance; Update resets its body when it drops below fallLimit.
    /// </summary>
    public GameObject newVehicle;

    private VehicleParent newVehicleScript;

    /// <summary>
    /// Prefabs indexed by menu buttons 0 to 12; the spawn indexes this array directly, so a missing
    /// entry throws.
    /// </summary>
    public GameObject[] vehicles;

    [NonSerialized]
    public static Transform spawnPoint;

    public Transform spawnPointSet;

    /// <summary>
    /// Captured once in Start, so it does not follow later changes to spawnPointSet.
    /// </summary>
    [NonSerialized]
    public static Quaternion spawnRot;

    public Transform mainCam;

    [NonSerialized]
    public static Transform cam;

    [NonSerialized]
    public static CameraScript camScript;

    private bool automaticShift;

    /// <summary>
    /// Cycles 0 to 4 through the menu button and is copied to the vehicle at spawn.
    /// </summary>
    private int boostType;

    public bool useMetricUnits = false;

    [NonSerialized]
    public static bool metricUnits;

    /// <summary>
    /// When true, boost types 2 to 4 raise the new vehicle's burn rate and power to minimum floors.
    /// </summary>
    public bool setBoostPower;

    public Transform hud;

    public Material[] hudBoostMaterials;

    private HUDScript hudScript;

    [NonSerialized]
    public static Material[] boostMaterials;

    /// <summary>
    /// Height below which Update teleports the vehicle back to the spawn point.
    /// </summary>
    public float fallLimit = -300f;

    [NonSerialized]
    public static Transform tireMark;

    public Transform tireMarkObject;

    [NonSerialized]
    public static int tireMarkLength;

    public int tireMarkLengthSet = 100;

    [NonSerialized]
    public static int tireMarkQuality;

    public int tireMarkQualitySet = 10;

    [NonSerialized]
    public static int tireMarkTime;

    public int tireMarkTimeSet = 10000;

    /// <summary>
    /// These static name copies are filled from the instance fields below in Start, so they are
    /// null until a ControlScript has started.
    /// </summary>
    [NonSerialized]
    public static string accelAxisStatic;

    [NonSerialized]
    public static string gasAxisStatic;

    [NonSerialized]
    public static string brakeAxisStatic;

    [NonSerialized]
    public static string steerAxisStatic;

    [NonSerialized]
    public static string flipAxisStatic;

    [NonSerialized]
    public static string rollAxisStatic;

    [NonSerialized]
    public static string boostButtonStatic;

    [NonSerialized]
    public static string ebrakeButtonStatic;

    [NonSerialized]
    public static string upShiftButtonStatic;

    [NonSerialized]
    public static string downShiftButtonStatic;

    [NonSerialized]
    public static string camAxisXStatic;

    [NonSerialized]
    public static string camAxisYStatic;

    [NonSerialized]
    public static string changeCamModeButtonStatic;

    [NonSerialized]
    public static string changeCamPosButtonStatic;

    [NonSerialized]
    public static string lookBackButtonStatic;

    [NonSerialized]
    public static string resetButtonStatic;

    [NonSerialized]
    public static string respawnButtonStatic;

    [NonSerialized]
    public static string restartButtonStatic;

    /// <summary>
    /// These names are given to Unity's Input class, so each one used must exist in the project's
    /// input settings, or the Input call throws.
    /// </summary>
    public string accelAxis = "Accel";

    public string gasAxis = "Gas";

    public string brakeAxis = "Brake";

    public string steerAxis = "Horizontal";

    public string flipAxis = "Vertical";

    public string rollAxis = "Roll";

    public string boostButton = "Boost";

    public string ebrakeButton = "EBrake";

    public string upShiftButton = "UpShift";

    public string downShiftButton = "DownShift";

    public string camAxisX = "CameraX";

    public string camAxisY = "CameraY";

    public string changeCamModeButton = "Camera Mode";

    public string changeCamPosButton = "Camera Pos";

    public string lookBackButton = "Fire2";

    public string resetButton = "Reset";

    public string respawnButton = "Respawn";

    public string restartButton = "Restart";

    /// <summary>
    /// Unity applies serialized inspector values after construction, so the inspector value of
    /// setBoostPower replaces this default.
    /// </summary>
    public ControlScript()
    {
        automaticShift = true;
        setBoostPower = true;
    }

    public void Start()
    {
        float positiveInfinity = float.PositiveInfinity;
        // PlayerPrefs.GetInt returns 0 when the key is absent, so the first menu pass spawns the
        // saved vehicle, or index 0 if none was saved.
        vehicleIndex = PlayerPrefs.GetInt("Vehicle");
        accelAxisStatic = accelAxis;
        gasAxisStatic = gasAxis;
        brakeAxisStatic = brakeAxis;
        steerAxisStatic = steerAxis;
        flipAxisStatic = flipAxis;
        rollAxisStatic = rollAxis;
        boostButtonStatic = boostButton;
        ebrakeButtonStatic = ebrakeButton;
        upShiftButtonStatic = upShiftButton;
        downShiftButtonStatic = downShiftButton;
        camAxisXStatic = camAxisX;
        camAxisYStatic = camAxisY;
        changeCamModeButtonStatic = changeCamModeButton;
        changeCamPosButtonStatic = changeCamPosButton;
        lookBackButtonStatic = lookBackButton;
        resetButtonStatic = resetButton;
        respawnButtonStatic = respawnButton;
        restartButtonStatic = restartButton;
        // spawnPointSet must be assigned, because its rotation is read on the next line.
        spawnPoint = spawnPointSet;
        spawnRot = spawnPointSet.rotation;
        cam = mainCam;
        boostMaterials = hudBoostMaterials;
        metricUnits = useMetricUnits;
        tireMark = tireMarkObject;
        tireMarkLength = tireMarkLengthSet;
        tireMarkQuality = tireMarkQualitySet;
        tireMarkTime = tireMarkTimeSet;
        // camScript and hudScript stay null when the references are unassigned; both are later
        // dereferenced when spawning.
        if (cam != null) camScript = cam.GetComponent<CameraScript>();
        if (hud != null) hudScript = hud.GetComponent<HUDScript>();
        Application.targetFrameRate = (int)positiveInfinity;
    }

    public void Update()
    {
        // Example: 0.02 s at timeScale 0.25 gives delta 5 while frameDelta is 20.
        delta = (Time.deltaTime * 1000f) * Time.timeScale;
        frameDelta = Time.deltaTime * 1000f;

        if (Input.GetButtonDown(restartButton))
        {
            // Time.timeScale is a global that survives a level load, so it is reset here;
            // otherwise a slider left at 0 would keep the reloaded scene frozen.
            Time.timeScale = 1f;
            Application.LoadLevel(Application.loadedLevel);
        }

        if (newVehicle != null)
        {
            // Written as a negated >= test, so a NaN height also triggers the reset.
            if (!(newVehicle.transform.position.y >= fallLimit))
            {
                // This uses spawnPoint's current rotation, not spawnRot; both velocities are
                // zeroed so the vehicle does not keep its falling speed.
                newVehicle.GetComponent<Rigidbody>().MovePosition(spawnPoint.position);
                newVehicle.GetComponent<Rigidbody>().MoveRotation(spawnPoint.rotation);
                newVehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;
                newVehicle.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            }
        }

        // Covers no-menu mode, where nothing spawns through OnGUI. Once the camera has a target,
        // the inactive HUD is switched on and re-initialized with that target.
        if (hud != null && noMenu && !noHud && !hud.gameObject.activeSelf && camScript.target != null)
        {
            hud.gameObject.SetActive(true);
            hudScript.target = camScript.target;
            hudScript.Start();
        }
    }

    public void FixedUpdate()
    {
        // Runs at the fixed physics rate, so this reflects the fixedDeltaTime that OnGUI sets.
        fixedDelta = Time.fixedDeltaTime * 100f;
    }

    public void OnGUI()
    {
        if (!noHud)
        {
            GUI.Label(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.05f)).x, ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.05f)).y, 100f, 100f), "Time Scale");
            // The slider spans timeScale 0 to 1; this runs on every OnGUI event, so the value is
            // written several times per frame.
            Time.timeScale = GUI.HorizontalSlider(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.1f)).x, ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.1f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.01f)).x, 20f), Time.timeScale, 0f, 1f);
            // This ties the physics step to the time scale. At timeScale 0.5, fixedDeltaTime
            // becomes 0.005 game seconds, which is still 0.01 real seconds, so physics keeps about
            // 100 steps per real second.
            Time.fixedDeltaTime = Time.timeScale * 0.01f;
        }

        // The menu shows only while no vehicle has been spawned.
        if (vehicle == null && !noMenu)
        {
            // Rects use screen fractions through ScreenHelper. At 1920x1080, (0.35, 0.3) becomes
            // (672, 324), the width is 0.1 * 1920 = 192 and the height is 0.05 * 1080 = 54. Each
            // click only stores an index; the spawn happens below in the same pass.
            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.3f)).x, ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.3f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "RWD Car") && vehicle == null)
            {
                vehicleIndex = 0;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.4f)).x, ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.4f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "FWD Car") && vehicle == null)
            {
                vehicleIndex = 1;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.5f)).x, ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.5f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "Bike") && vehicle == null)
            {
                vehicleIndex = 2;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.6f)).x, ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.6f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "MonoWheel") && vehicle == null)
            {
                vehicleIndex = 3;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.7f)).x, ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.7f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "4WD Truck") && vehicle == null)
            {
                vehicleIndex = 4;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.8f)).x, ScreenHelper.NormalViewPos(new Vector2(0.35f, 0.8f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "Limousine") && vehicle == null)
            {
                vehicleIndex = 5;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.3f)).x, ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.3f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "Small Car") && vehicle == null)
            {
                vehicleIndex = 6;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.4f)).x, ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.4f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "Monster Truck") && vehicle == null)
            {
                vehicleIndex = 7;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.5f)).x, ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.5f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "3 Wheeler #1") && vehicle == null)
            {
                vehicleIndex = 8;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.6f)).x, ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.6f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "3 Wheeler #2") && vehicle == null)
            {
                vehicleIndex = 9;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.7f)).x, ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.7f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "Dragster") && vehicle == null)
            {
                vehicleIndex = 10;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.8f)).x, ScreenHelper.NormalViewPos(new Vector2(0.55f, 0.8f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "Tank") && vehicle == null)
            {
                vehicleIndex = 11;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.75f, 0.3f)).x, ScreenHelper.NormalViewPos(new Vector2(0.75f, 0.3f)).y, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.1f, 0.05f)).y), "Double Bus") && vehicle == null)
            {
                vehicleIndex = 12;
            }

            // These four buttons change settings that are read at spawn time, or global settings;
            // they do not spawn anything themselves.
            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.5f)).x, ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.5f)).y, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.05f)).y), !automaticShift ? "Auto Shift : Off" : "Auto Shift : On"))
            {
                automaticShift = !automaticShift;
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.6f)).x, ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.6f)).y, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.05f)).y), "Boost Type: " + boostType.ToString()))
            {
                // Wraps after 4: 0, 1, 2, 3, 4, then back to 0.
                boostType = boostType >= 4 ? 0 : boostType + 1;
            }
            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.7f)).x, ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.7f)).y, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.05f)).y), QualitySettings.GetQualityLevel() != 0 ? "Quality: High" : "Quality: Low"))
            {
                // Any nonzero quality level drops to 0, and level 0 goes to 1.
                QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() != 0 ? 0 : 1);
            }

            if (GUI.Button(new Rect(ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.8f)).x, ScreenHelper.NormalViewPos(new Vector2(0.02f, 0.8f)).y, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.04f)).x, ScreenHelper.NormalViewPos(new Vector2(0.15f, 0.05f)).y), !metricUnits ? "Units: Imperial" : "Units: Metric"))
            {
                // Toggles the static flag directly; the useMetricUnits inspector field is left
                // unchanged.
                metricUnits = !metricUnits;
            }

            // True on the first menu pass because of the index loaded in Start, and on any pass
            // after a click. Because vehicle then becomes non-null, this block runs once.
            if (!RuntimeServices.EqualityOperator(vehicleIndex, -1))
            {
                vehicle = vehicles[RuntimeServices.UnboxInt32(vehicleIndex)];
                newVehicle = (GameObject)Instantiate(vehicle, spawnPointSet.position, spawnPointSet.rotation);
                // Activated explicitly, so a prefab stored inactive becomes live.
                newVehicle.SetActive(true);
                // The prefab must carry a VehicleParent, because its fields are set right away.
                newVehicleScript = newVehicle.GetComponent<VehicleParent>();
                newVehicleScript.autoShift = automaticShift;
                newVehicleScript.boostType = boostType;
                if (setBoostPower)
                {
                    if (boostType == 2)
                    {
                        // Mathf.Max only raises values. With type 3, a burn rate of 2 becomes 3,
                        // while a burn rate of 6 stays 6.
                        newVehicleScript.boostBurnRate = Mathf.Max(5f, newVehicleScript.boostBurnRate);
                        newVehicleScript.boostPower = Mathf.Max(0.8f, newVehicleScript.boostPower);
                    }

                    if (boostType == 3)
                    {
                        newVehicleScript.boostBurnRate = Mathf.Max(3f, newVehicleScript.boostBurnRate);
                    }

                    if (boostType == 4)
                    {
                        newVehicleScript.boostBurnRate = Mathf.Max(3f, newVehicleScript.boostBurnRate);
                        newVehicleScript.boostPower = Mathf.Max(2f, newVehicleScript.boostPower);
                    }
                }

                camScript.target = newVehicle.transform;
                // Start is called by hand so the camera re-initializes for the new target.
                camScript.Start();
                // The HUD is enabled only after a spawn, and it gets the same target as the
                // camera.
                if (hud != null && !noHud)
                {
                    hud.gameObject.SetActive(true);
                    hudScript.target = newVehicle.transform;
                    hudScript.Start();
                }
            }
        }
    }
}

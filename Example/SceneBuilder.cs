// Stands in for the game's one Unity scene. Unity loads the scene file and gives each component the
// values its inspector holds; here the same objects are built in code between Host.BeginScene and
// Host.EndScene, so every field is set before Awake and every Awake runs before any Start. Art
// (sprites, clips, materials) is blank placeholder objects.
using System;
using System.Collections.Generic;
using System.IO;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

/// <summary>
/// The objects and components of a built scene that drivers and tests reach.
/// </summary>
public class Scene
{
    /// <summary>
    /// The last scene built; a level reload builds a new one.
    /// </summary>
    public static Scene Current;

    // World
    public GameHandler GameHandler;
    /// <summary>
    /// Index 0 is Airport A at the origin, where the aircraft spawns; index 1 is Airport B, 3000
    /// units along x.
    /// </summary>
    public GameObject[] Airports;
    public GameObject Aircraft, Ground, Water, Wind, Camera;
    public GAircraft Plane;
    public PlaneState PlaneState;
    public RadarRange RadarRange;
    public MissionGroup MissionGroup;
    /// <summary>
    /// Filled by MakeMission, one entry per mission type; a type built twice would keep only the
    /// later one.
    /// </summary>
    public Dictionary<MissionType, Mission> Missions = new Dictionary<MissionType, Mission>();
    public PickUpGroup PickUps;
    public OfflimitsHandler AllowedArea;
    public Windflag Windsock;
    public AutoCam AutoCam;
    public ParticleSystem Clouds;
    public Analytics Analytics;
    public UniPurchase Store;
    public AudioSource Music, Sounds;
    public PrefabManager PrefabManager;
    public GameObject RingPrefab, PinPrefab, CratePrefab, BlipPrefab, CrashParticlesPrefab;
    public GameObject[] AircraftPrefabs;

    // Tutorial
    public Tutorial Tutorial;
    public Mission TutorialMission;
    /// <summary>
    /// Page1 to Page4 in order; each starts hidden.
    /// </summary>
    public GameObject[] Pages;
    public Button TutorialEnd;

    // HUD and controls
    public Text CashText, NitroText, InfoText, TimerText, ZoomText, PickUpText;
    public Text InviteReward, InviteTime, StampText, StampReward;
    public Timer Timer;
    public MissionInvitePanel Invite;
    public StampMessage Stamp;
    public ActionButton ActionButton;
    public Radar Radar;
    public RadarViewSwitch RadarSwitch;
    public SpeedDialIndicator SpeedDial;
    public DisplayAltitude AltitudeBar;
    public HorizonAligner Horizon;
    public NitroUpdater NitroBar;
    public DisplayNitro NitroGauge;
    public PickUpDisplayer PickUpCounter;
    public AirportToHangarChecker HangarChecker;
    public Button RadarZoom, HangarButton, ShopButton, PauseButton, SoundButton, MusicButton;
    public Toggle RadarToggle, CameraToggle, NitroSwitch;
    public AudioUIControl SoundControl, MusicControl;
    public CameraOptions CameraOptions;
    public ATKCockpitInputTranslator Cockpit;
    public ATKTouchInputTranslator TouchControls;
    public ATKAccInputTranslator TiltControls;
    public TouchInput Stick;
    public Slider Throttle;
    public GenericPauseController PauseController;
    public ParticlePauseController ParticlePause;

    // Panels
    public Shop Shop;
    public Text FillPrice, Price;
    public Button NitroFive, NitroTen, NitroFill, Confirm, Purchase, Resume, Quit, Restart, MoreGames;
    public Button[] CashPacks, Packs, HangarButtons;
    public VehicleSelectionManager Hangar;
    public HideShowGroup HangarGroup;
    public GameObject PauseMenu;
    public PinManager Pins;
    public FaderPanel Fader;
    public LoadingScreen Loading;
}

/// <summary>
/// Builds every object in code, and the order of the Build steps matters: later steps read fields
/// set by earlier ones. For example, the HUD uses MissionGroup, PickUps and AutoCam, the panels use
/// the HUD's buttons and the Store, and the tutorial uses the Hangar and HangarChecker.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Points the save folder at saveFolder, registers the builder as the level, builds the scene.
    /// </summary>
    public static Scene Build(string saveFolder)
    {
        Directory.CreateDirectory(saveFolder);
        // Set before any component exists, so everything that reads or writes the save during
        // start-up uses this folder.
        Application.persistentDataPath = saveFolder;
        // A level reload calls Build again with the same folder, which makes a fresh Scene and
        // points Scene.Current at it.
        Host.Level = () => Build(saveFolder);
        Host.BeginScene();
        Scene s = new Scene();
        // Set before anything is built, so code that runs during the build reaches this scene and
        // not the previous one.
        Scene.Current = s;
        // Hidden objects whose start-up GameHandler runs once (its Initialize list).
        List<GameObject> wake = new List<GameObject>();
        // Prefabs come first because the world, HUD and panels take references to them (crash
        // particles, ring, pin, crate, blip, aircraft).
        BuildPrefabs(s);
        BuildWorld(s);
        BuildMissions(s, wake);
        Transform canvas = Ui("Canvas", null).transform;
        BuildHud(s, canvas);
        BuildPanels(s, canvas, wake);
        BuildTutorial(s, canvas);
        // Filled only after BuildMissions and BuildPanels have added their hidden objects.
        s.GameHandler.Initialize = wake.ToArray();
        Host.EndScene();
        return s;
    }

    static void BuildPrefabs(Scene s)
    {
        s.RingPrefab = Host.Prefab(Obj("Ring", null, Vector3.zero));
        // Trigger sphere of radius 25: the ring's collider catches the aircraft without a
        // collision.
        Sphere(s.RingPrefab, 25, true);
        s.RingPrefab.AddComponent<RingLoop>();

        GameObject pin = Ui("MissionPin", null);
        MissionPin mp = pin.AddComponent<MissionPin>();
        mp.Pin = pin.AddComponent<Image>();
        mp.Icon = Img("Icon", pin.transform);
        mp.Reward = Label("Reward", pin.transform, "");
        mp.Time = Label("Time", pin.transform, "");
        // The mask is a RectTransform child of the pin, cast from the new UI object's transform.
        mp.Mask = (RectTransform)Ui("Mask", pin.transform).transform;
        s.PinPrefab = Host.Prefab(pin);

        s.CratePrefab = Host.Prefab(Obj("Crate", null, Vector3.zero));
        s.CratePrefab.AddComponent<Rigidbody>();

        s.BlipPrefab = Ui("Blip", null);
        s.BlipPrefab.AddComponent<Image>();
        Img("Icon", s.BlipPrefab.transform);
        Host.Prefab(s.BlipPrefab);

        s.CrashParticlesPrefab = Host.Prefab(Obj("CrashParticles", null, Vector3.zero));
        s.CrashParticlesPrefab.AddComponent<ParticleSystem>();

        // Same order as the hangar's names and prices: Cub, Stunt, Jet.
        s.AircraftPrefabs = new[]
        {
            Host.Prefab(MakeAircraft("Cub", 1f)),
            Host.Prefab(MakeAircraft("Stunt", 1.3f)),
            Host.Prefab(MakeAircraft("Jet", 1.8f))
        };
    }

    /// <summary>
    /// An aircraft as its prefab holds it; power scales its engine.
    /// </summary>
    static GameObject MakeAircraft(string name, float power)
    {
        GameObject g = Obj(name, null, Vector3.zero);
        // The tag is how Player.Aircraft finds the live aircraft with FindWithTag.
        g.tag = "Player";
        // Gravity is off on the Rigidbody.
        g.AddComponent<Rigidbody>().useGravity = false;
        Sphere(g, 2, false);
        GAircraft plane = g.AddComponent<GAircraft>();
        // Engine ratio is 2000 times power: Cub 2000, Stunt 2600, Jet 3600.
        plane.surfacedrives = new[] { new GAircraft.SurfaceDrive { throttleRpmConversionRatio = 2000 * power } };
        g.AddComponent<AltitudeCalculator>();
        g.AddComponent<WheelContactChecker>();
        return g;
    }

    static void BuildWorld(Scene s)
    {
        Obj("InitLoader", null, Vector3.zero).AddComponent<InitLoader>();

        GameObject gh = Obj("GameHandler", null, Vector3.zero);
        s.GameHandler = gh.AddComponent<GameHandler>();
        gh.AddComponent<AudioSource>();
        SoundManager sm = gh.AddComponent<SoundManager>();
        sm.Button = Clip("Button");
        sm.NoCash = Clip("NoCash");
        sm.Purchase = Clip("Purchase");
        sm.BeaconEnter = Clip("BeaconEnter");
        sm.RingEnter = Clip("RingEnter");
        sm.MissionSuccess = Clip("MissionSuccess");
        sm.PickUp = Clip("PickUp");
        gh.AddComponent<JinglePlayer>();
        // Both airports hang under the GameHandler object.
        Transform airports = Obj("Airports", gh.transform, Vector3.zero).transform;
        s.Airports = new[]
        {
            Airport("Airport A", airports, new Vector3(0, 0, 0)),
            Airport("Airport B", airports, new Vector3(3000, 0, 0))
        };

        // Kept across level loads: a reload finds the one already there.
        s.Analytics = Analytics.gua;
        // Only a first build creates one; the DontDestroyOnLoad component is added with it.
        if (s.Analytics == null)
        {
            s.Analytics = Obj("Analytics", null, Vector3.zero).AddComponent<Analytics>();
            s.Analytics.gameObject.AddComponent<DontDestroyOnLoad>();
        }

        s.Ground = Obj("Ground", null, Vector3.zero);
        s.Ground.tag = "Ground";
        // Box centred 50 below with height 100, so its top face lies at y 0; 20000 wide each way.
        Box(s.Ground, new Vector3(0, -50, 0), new Vector3(20000, 100, 20000), false);

        GameObject area = Obj("AllowedArea", null, Vector3.zero);
        // Centre y 2500 with height 6000 spans y -500 to 5500, and x and z run from -5000 to 5000,
        // which takes in both airports.
        Box(area, new Vector3(0, 2500, 0), new Vector3(10000, 6000, 10000), true);
        s.AllowedArea = area.AddComponent<OfflimitsHandler>();

        // Found by name; Airport A sits at the origin, so the spawn point lies at (0, 2, -200) in
        // the world.
        Transform spawn = s.Airports[0].transform.FindChild("SpawnPoint");
        // The live aircraft is built here the same way as the Cub prefab, not made from one.
        s.Aircraft = MakeAircraft("Cub", 1f);
        s.Aircraft.transform.position = spawn.position;
        s.Aircraft.transform.rotation = spawn.rotation;
        s.Plane = s.Aircraft.GetComponent<GAircraft>();

        s.PlaneState = Obj("PlaneState", null, Vector3.zero).AddComponent<PlaneState>();
        s.PlaneState.CrashPartclesPrefab = s.CrashParticlesPrefab;

        // A trigger sphere of radius 0 with a kinematic Rigidbody, placed at the spawn.
        GameObject range = Obj("RadarRange", null, spawn.position);
        range.tag = "RadarRanger";
        Sphere(range, 0, true);
        range.AddComponent<Rigidbody>().isKinematic = true;
        s.RadarRange = range.AddComponent<RadarRange>();
        s.RadarRange.SizeTo = 1600;

        s.PrefabManager = Obj("PrefabManager", null, Vector3.zero).AddComponent<PrefabManager>();
        s.PrefabManager.CheckPoint = Art("CheckPoint");
        s.PrefabManager.RingPrefab = s.RingPrefab;
        s.PrefabManager.MissionPinPrefab = s.PinPrefab;
        s.PrefabManager.DropCrate = s.CratePrefab;
        // Both arrays are indexed by each type's integer value, which fits only while the values
        // run from 0 to count minus 1.
        Array types = Enum.GetValues(typeof(MissionType));
        s.PrefabManager.Sprites = new Sprite[types.Length];
        s.PrefabManager.IconColors = new Color[types.Length];
        foreach (MissionType t in types)
        {
            s.PrefabManager.Sprites[(int)t] = Art("Icon" + t);
            s.PrefabManager.IconColors[(int)t] = TypeColor(t);
        }

        // Coins at local steps of -100 in x and z: world (-600, 40, -700), (-700, 40, -800) and
        // (-800, 40, -900).
        GameObject pickUps = Obj("PickUps", null, new Vector3(-600, 40, -700));
        s.PickUps = pickUps.AddComponent<PickUpGroup>();
        s.PickUps.DataBlock = "PickUps";
        s.PickUps.Reward = 1000;
        for (int i = 0; i < 3; i++)
        {
            GameObject coin = Obj("PickUp " + i, pickUps.transform, new Vector3(-100 * i, 0, -100 * i));
            Sphere(coin, 10, true);
            Rotate spin = coin.AddComponent<Rotate>();
            spin.SpeedX = spin.SpeedZ = 0;
            spin.SpeedY = 90;
            PickUp p = coin.AddComponent<PickUp>();
            // The spin is listed in DisableOnDestroy.
            p.DisableOnDestroy = new MonoBehaviour[] { spin };
        }

        s.Wind = Obj("Wind", null, new Vector3(0, 100, 0));
        s.Wind.tag = "Wind";
        s.Wind.AddComponent<WindZone>().windMain = 1;
        // A child of Airport A, 120 along x and 10 up.
        GameObject sock = Obj("Windsock", s.Airports[0].transform, new Vector3(120, 10, 0));
        s.Windsock = sock.AddComponent<Windflag>();
        s.Windsock.cloth = sock.AddComponent<Cloth>();

        // Spawn plus (0, 5, -20), which is (0, 7, -220).
        s.Camera = Obj("Main Camera", null, spawn.position + new Vector3(0, 5, -20));
        s.Camera.tag = "MainCamera";
        Sphere(s.Camera, 0.5f, true);
        s.Camera.AddComponent<Rigidbody>().isKinematic = true;
        s.AutoCam = s.Camera.AddComponent<AutoCam>();
        s.AutoCam.m_Target = s.Aircraft.transform;
        // Starts true, matching the camera toggle's isOn set in BuildHud.
        s.AutoCam.m_FollowVelocity = true;
        s.Camera.AddComponent<UnderWater>();

        s.Water = Obj("Lake", null, new Vector3(1500, 0, -1500));
        s.Water.tag = "Water";
        // A trigger box 800 by 20 by 800 around (1500, 0, -1500), tagged Water.
        Box(s.Water, Vector3.zero, new Vector3(800, 20, 800), true);
        s.Water.AddComponent<Renderer>();
        s.Water.AddComponent<ScrollingUVs>().uvAnimationRate = new Vector2(0.05f, 0);

        s.Clouds = Obj("Clouds", null, new Vector3(0, 400, 0)).AddComponent<ParticleSystem>();
        // Added to the GameHandler object; its only particle system is the clouds.
        s.ParticlePause = gh.AddComponent<ParticlePauseController>();
        s.ParticlePause.Particles = new[] { s.Clouds };

        GameObject audio = Obj("Audio", null, Vector3.zero);
        audio.AddComponent<AudioConfig>();
        s.Music = Obj("Music", audio.transform, Vector3.zero).AddComponent<AudioSource>();
        s.Music.clip = Clip("Theme");
        s.Music.gameObject.AddComponent<SoundController>().IsMusic = true;
        s.Sounds = Obj("Engine", audio.transform, Vector3.zero).AddComponent<AudioSource>();
        s.Sounds.clip = Clip("Engine");
        // Only the engine source has MuteOnPause; the music source is the one marked IsMusic.
        s.Sounds.gameObject.AddComponent<SoundController>().MuteOnPause = true;

        s.Store = Obj("Store", null, Vector3.zero).AddComponent<UniPurchase>();
    }

    static GameObject Airport(string name, Transform parent, Vector3 pos)
    {
        GameObject a = Obj(name, parent, pos);
        // Spawn point 200 behind the airport's centre and 2 up.
        Obj("SpawnPoint", a.transform, new Vector3(0, 2, -200));
        GameObject trigger = Obj("Trigger", a.transform, Vector3.zero);
        // Trigger box 200 wide, 200 high (centre 100 up, so from the ground up) and 600 long,
        // around the airport's origin.
        Box(trigger, new Vector3(0, 100, 0), new Vector3(200, 200, 600), true);
        trigger.AddComponent<AirportTrigger>();
        return a;
    }

    /// <summary>
    /// One marker per mission type under the MissionGroup; their checkpoints live apart (the group
    /// hides its children in a mission) and are woken once through GameHandler.Initialize.
    /// </summary>
    static void BuildMissions(Scene s, List<GameObject> wake)
    {
        GameObject group = Obj("MissionGroup", null, Vector3.zero);
        s.MissionGroup = group.AddComponent<MissionGroup>();
        // The routes sit under a separate root, so hiding the MissionGroup's children leaves the
        // checkpoints alone.
        Transform routes = Obj("Objectives", null, Vector3.zero).transform;

        // Arguments: type, marker position, reward, then the checkpoints in flying order.
        MakeMission(s, group, routes, wake, MissionType.CheckPoint, new Vector3(300, 50, 600), 500,
            new Vector3(300, 80, 1000), new Vector3(700, 100, 1300), new Vector3(1100, 80, 1000));
        MakeMission(s, group, routes, wake, MissionType.Ring, new Vector3(-300, 50, 600), 750,
            new Vector3(-300, 80, 1100), new Vector3(-700, 80, 1200), new Vector3(-1000, 80, 800));
        MakeMission(s, group, routes, wake, MissionType.Deliver, new Vector3(600, 50, 100), 1000,
            new Vector3(1500, 80, 300), new Vector3(3000, 0, 0));
        MakeMission(s, group, routes, wake, MissionType.Drop, new Vector3(-600, 50, 100), 1000,
            new Vector3(-1000, 80, 400), new Vector3(-1300, 80, 900), new Vector3(-900, 80, 1400));
        Mission time = MakeMission(s, group, routes, wake, MissionType.TimeAttack, new Vector3(0, 50, 1200), 1500,
            new Vector3(0, 80, 1600), new Vector3(400, 100, 2000), new Vector3(-400, 80, 2300));
        // Only the time attack runs a clock: 60 is written to its Time.
        time.Timer = true;
        time.Time = 60;

        // The delivery ends by landing in Airport B.
        Checkpoint drop = s.Missions[MissionType.Deliver].CheckPoints[1];
        drop.LocationType = CheckPointLocationType.Grounded;
        drop.GetComponent<SphereCollider>().radius = 60;
    }

    static Mission MakeMission(Scene s, GameObject group, Transform routes, List<GameObject> wake,
        MissionType type, Vector3 pos, int reward, params Vector3[] checkpoints)
    {
        GameObject g = Obj("Mission - " + type, group.transform, pos);
        // Trigger sphere of radius 40 around the marker.
        Sphere(g, 40, true);
        Mission m = g.AddComponent<Mission>();
        m.Type = type;
        m.Reward = reward;
        // An empty array, so no overrides.
        m.Overrides = new CheckpointsOverride[0];
        Transform route = Obj(type + " Route", routes, Vector3.zero).transform;
        m.CheckPoints = new Checkpoint[checkpoints.Length];
        for (int i = 0; i < checkpoints.Length; i++)
        {
            // Checkpoints start inactive and go into the wake list, so GameHandler gets them
            // through Initialize.
            m.CheckPoints[i] = MakeCheckpoint("CheckPoint " + i, route, checkpoints[i], false);
            wake.Add(m.CheckPoints[i].gameObject);
        }
        s.Missions[type] = m;
        return m;
    }

    static Checkpoint MakeCheckpoint(string name, Transform parent, Vector3 pos, bool active)
    {
        GameObject g = Obj(name, parent, pos);
        // Trigger of radius 30 around each checkpoint.
        Sphere(g, 30, true);
        Checkpoint cp = g.AddComponent<Checkpoint>();
        g.AddComponent<ObjectiveID>();
        cp.Beacon = Obj("Beacon", g.transform, Vector3.zero);
        cp.Beacon.AddComponent<LootAt>().ReverseFacing = true;
        // The beacon starts hidden; whether the checkpoint itself starts active is the caller's
        // choice (lessons true, mission routes false).
        cp.Beacon.SetActive(false);
        g.SetActive(active);
        return cp;
    }

    static void BuildHud(Scene s, Transform canvas)
    {
        // The map is the canvas's first child, behind the HUD that follows.
        s.Pins = Ui("Map", canvas).AddComponent<PinManager>();
        Transform hud = Ui("HUD", canvas).transform;

        GameObject radar = Ui("Radar", hud);
        radar.AddComponent<CanvasGroup>();
        // Made before any other child, so it is the radar's child 0, the one Program counts blips
        // under.
        Ui("Rotator", radar.transform);
        s.Radar = radar.AddComponent<Radar>();
        s.Radar.BlipPrefab = s.BlipPrefab;
        s.RadarZoom = Btn("Zoom", radar.transform, s.Radar.ReScale);
        s.ZoomText = Label("ZoomText", s.RadarZoom.transform, "x1");
        s.Radar.ZoomText = s.ZoomText;

        GameObject view = Img("RadarSwitch", hud).gameObject;
        SwapSprite viewSprite = Swap(view);
        s.RadarToggle = view.AddComponent<Toggle>();
        // isOn is set before the listener is added, so Switch is not called during the build.
        s.RadarToggle.isOn = true;
        s.RadarSwitch = view.AddComponent<RadarViewSwitch>();
        s.RadarSwitch.ss = viewSprite;
        s.RadarSwitch.group = s.MissionGroup;
        s.RadarSwitch.t = s.RadarToggle;
        s.RadarSwitch.DisabledImage = Img("Disabled", view.transform).gameObject;
        s.RadarSwitch.DisabledImage.SetActive(false);
        s.RadarToggle.onValueChanged.AddListener(s.RadarSwitch.Switch);

        GameObject cashPanel = Ui("CashPanel", hud);
        TweenInPopUp pop = cashPanel.AddComponent<TweenInPopUp>();
        pop.MoveTo = new Vector3(0, -60, 0);
        pop.Relative = true;
        pop.Duration = 0.5f;
        // Given an empty UnityEvent, so OnIn is set but has no listeners.
        pop.OnIn = new UnityEvent();
        // Eight zeros as placeholder text.
        s.CashText = Label("Cash", cashPanel.transform, "00000000");
        s.CashText.gameObject.AddComponent<CashUpdater>();
        BlinkOnNoCash blink = s.CashText.gameObject.AddComponent<BlinkOnNoCash>();
        blink.BlinkTo = Color.red;
        // An even count of yoyo legs ends on the text's own colour.
        blink.BlinkAmount = 4;

        GameObject nitroBar = Ui("NitroBar", hud);
        // The 20 cells exist before NitroUpdater is added, so it finds them in place.
        for (int i = 0; i < 20; i++)
        {
            Img("Cell " + i, nitroBar.transform);
        }
        s.NitroBar = nitroBar.AddComponent<NitroUpdater>();
        s.NitroText = Label("NitroText", hud, "");
        s.NitroBar.TextCounter = s.NitroText;

        GameObject needle = Ui("SpeedNeedle", Ui("SpeedDial", hud).transform);
        s.SpeedDial = needle.AddComponent<SpeedDialIndicator>();
        s.SpeedDial.From = 0;
        // The needle's range runs from 0 to 270.
        s.SpeedDial.To = 270;
        s.SpeedDial.Shake = 1;
        s.AltitudeBar = Img("AltitudeBar", hud).gameObject.AddComponent<DisplayAltitude>();
        s.Horizon = Ui("Horizon", hud).AddComponent<HorizonAligner>();

        s.TimerText = Label("Timer", hud, "00:00:00");
        s.Timer = s.TimerText.gameObject.AddComponent<Timer>();
        // CountDown is set on the Timer.
        s.Timer.CountDown = true;
        s.TimerText.gameObject.AddComponent<TimerDisplayer>();

        GameObject info = Ui("Info", hud);
        InfoMessageDisplayer displayer = info.AddComponent<InfoMessageDisplayer>();
        s.InfoText = Label("Text", info.transform, "");
        displayer.UIText = s.InfoText;
        displayer.SpeakerIcon = Img("Speaker", info.transform).gameObject;

        GameObject counter = Ui("PickUpCounter", hud);
        s.PickUpText = Label("Count", counter.transform, "");
        s.PickUpCounter = counter.AddComponent<PickUpDisplayer>();
        s.PickUpCounter.PickUpGroupID = s.PickUps.DataBlock;
        s.PickUpCounter.DisplayText = s.PickUpText;
        // Moves 150 to the left, relative to where it starts.
        s.PickUpCounter.MoveTo = new Vector3(-150, 0, 0);
        s.PickUpCounter.Relative = true;

        s.HangarButton = Btn("HangarButton", hud, null);
        // Sits on the HUD object and has the hangar button as the object it shows.
        s.HangarChecker = hud.gameObject.AddComponent<AirportToHangarChecker>();
        s.HangarChecker.ToShow = s.HangarButton.gameObject;
        s.ShopButton = Btn("ShopButton", hud, null);
        s.PauseButton = Btn("PauseButton", hud, null);

        s.SoundControl = AudioButton("SoundButton", hud, false);
        s.SoundButton = s.SoundControl.GetComponent<Button>();
        s.MusicControl = AudioButton("MusicButton", hud, true);
        s.MusicButton = s.MusicControl.GetComponent<Button>();

        GameObject cam = Img("CameraButton", hud).gameObject;
        Swap(cam);
        s.CameraToggle = cam.AddComponent<Toggle>();
        // On from the start, like AutoCam's m_FollowVelocity; the two listeners then switch the
        // velocity following and the icon together.
        s.CameraToggle.isOn = true;
        s.CameraOptions = cam.AddComponent<CameraOptions>();
        s.CameraOptions.AutoCam = s.AutoCam;
        s.CameraToggle.onValueChanged.AddListener(s.CameraOptions.SwitchVelocity);
        s.CameraToggle.onValueChanged.AddListener(cam.GetComponent<SwapSprite>().ToggleSwap);

        GameObject controls = Ui("Controls", canvas);
        // Player writes Brake and EnginePower straight to this translator.
        s.Cockpit = controls.AddComponent<ATKCockpitInputTranslator>();
        GameObject stick = Img("Stick", controls.transform).gameObject;
        s.Stick = stick.AddComponent<TouchInput>();
        s.Stick.Radius = 100;
        s.TouchControls = controls.AddComponent<ATKTouchInputTranslator>();
        s.TouchControls.ControlStick = s.Stick;
        // Tilt is the other control scheme: off until the player picks it.
        s.TiltControls = controls.AddComponent<ATKAccInputTranslator>();
        // Linear curves from (0, 0) to (1, 1), so tilt passes through unchanged.
        s.TiltControls.XOutput = AnimationCurve.Linear(0, 0, 1, 1);
        s.TiltControls.YOutput = AnimationCurve.Linear(0, 0, 1, 1);
        s.TiltControls.enabled = false;

        s.Throttle = Ui("Throttle", controls.transform).AddComponent<Slider>();
        s.Throttle.minValue = 0;
        s.Throttle.maxValue = 1;
        // The slider writes EnginePower on every change; Player sets EnginePower directly and
        // leaves the slider's value as it was.
        s.Throttle.onValueChanged.AddListener(v => s.Cockpit.EnginePower = v);
        SliderImageChanger throttleLook = s.Throttle.gameObject.AddComponent<SliderImageChanger>();
        throttleLook.slider = s.Throttle;
        throttleLook.img = Img("Handle", s.Throttle.transform);
        throttleLook.Low = Art("ThrottleLow");
        throttleLook.Mid = Art("ThrottleMid");
        throttleLook.End = Art("ThrottleEnd");

        GameObject nitro = Img("NitroSwitch", controls.transform).gameObject;
        s.NitroSwitch = nitro.AddComponent<Toggle>();
        // Off, as the aircraft's nitro starts: the first tap turns it on.
        s.NitroSwitch.isOn = false;
        ColorToggle nitroLook = nitro.AddComponent<ColorToggle>();
        nitroLook.ToggleTo = Color.gray;
        // A tap switches the nitro and recolours the switch, in that order.
        s.NitroSwitch.onValueChanged.AddListener(s.Cockpit.SwitchNitro);
        s.NitroSwitch.onValueChanged.AddListener(nitroLook.Toggle);
        GameObject gauge = Ui("NitroGauge", nitro.transform);
        for (int i = 0; i < 5; i++)
        {
            Img("Cell " + i, gauge.transform);
        }
        s.NitroGauge = gauge.AddComponent<DisplayNitro>();

        s.PauseController = controls.AddComponent<GenericPauseController>();
        // The tilt translator is not listed, so it is not among the components the pause
        // controller holds.
        s.PauseController.Components = new MonoBehaviour[] { s.Cockpit, s.TouchControls };
        s.PauseController.GameObjs = new[] { stick };
    }

    static void BuildPanels(Scene s, Transform canvas, List<GameObject> wake)
    {
        GameObject invite = Img("InvitePanel", canvas).gameObject;
        invite.AddComponent<Button>();
        s.Invite = invite.AddComponent<MissionInvitePanel>();
        s.Invite.BG = Img("BG", invite.transform);
        s.Invite.Icon = Img("Icon", invite.transform);
        // The same Text goes into both the scene record and the panel, so Program reads exactly
        // what the panel writes.
        s.InviteReward = s.Invite.Reward = Label("Reward", invite.transform, "");
        s.InviteTime = s.Invite.Time = Label("Time", invite.transform, "");

        GameObject stamp = Ui("Stamp", canvas);
        stamp.AddComponent<CanvasGroup>();
        s.Stamp = stamp.AddComponent<StampMessage>();
        s.StampText = s.Stamp.Message = Label("Message", stamp.transform, "");
        s.Stamp.RewardContainer = Ui("RewardContainer", stamp.transform);
        s.StampReward = s.Stamp.Reward = Label("Reward", s.Stamp.RewardContainer.transform, "");

        s.ActionButton = Btn("ActionButton", canvas, null).gameObject.AddComponent<ActionButton>();
        // Clicking the action button calls its OnSuccess.
        s.ActionButton.GetComponent<Button>().onClick.AddListener(s.ActionButton.OnSuccess);

        // The shop is hidden until its button opens it.
        GameObject shop = Ui("Shop", canvas);
        ShowHide shopShowHide = shop.AddComponent<ShowHide>();
        s.Shop = shop.AddComponent<Shop>();
        // The nitro buttons each get a CanvasGroup.
        s.NitroFill = Btn("NitroFill", shop.transform, () => s.Shop.FillNitro());
        s.NitroFill.gameObject.AddComponent<CanvasGroup>();
        s.FillPrice = s.Shop.NitroFillPrice = Label("Price", s.NitroFill.transform, "");
        s.NitroFive = s.Shop.NitroFive = Btn("NitroFive", shop.transform, () => s.Shop.BuyNitro(5));
        s.NitroFive.gameObject.AddComponent<CanvasGroup>();
        s.NitroTen = s.Shop.NitroTen = Btn("NitroTen", shop.transform, () => s.Shop.BuyNitro(10));
        s.NitroTen.gameObject.AddComponent<CanvasGroup>();
        s.Shop.NitroContainer = Ui("NitroContainer", shop.transform);
        for (int i = 0; i < 20; i++)
        {
            Img("Unit " + i, s.Shop.NitroContainer.transform);
        }
        s.Shop.NitroBanner = Label("NitroBanner", shop.transform, "Full!").gameObject;
        s.CashPacks = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // Copies the loop counter; a lambda capturing i itself would see its final value 3,
            // and every pack would call BuyPack(3).
            int item = i;
            s.CashPacks[i] = Btn("CashPack " + i, shop.transform, () => s.Store.BuyPack(item));
        }
        s.Shop.Packs = Ui("Packs", shop.transform);
        Transform container = Ui("Container", s.Shop.Packs.transform).transform;
        s.Packs = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            int pack = i;
            // The store's items are numbered 0 to 2 for cash packs and 3 to 5 for these packs.
            s.Packs[i] = Btn("Pack " + i, container, () => s.Store.BuyPack(3 + pack));
            Label("Banner", s.Packs[i].transform, "Unlocked").gameObject.SetActive(false);
            // The store announces a paid pack as "pack-N", N its inventory index.
            Listen(s.Store.gameObject, "pack-" + (3 + i), () => s.Shop.UnlockPack(pack));
        }
        Btn("Close", shop.transform, shopShowHide.Hide);
        // Inactive at start and woken once through the wake list.
        shop.SetActive(false);
        s.ShopButton.onClick.AddListener(shopShowHide.Show);
        wake.Add(shop);

        GameObject hangar = Ui("Hangar", canvas);
        hangar.AddComponent<Vehicles>().VehiclesPrefabs = s.AircraftPrefabs;
        GameObject panel = Ui("HangarPanel", hangar.transform);
        // A world object 500 below the ground, not under the canvas.
        GameObject stage = Obj("Stage", null, new Vector3(0, -500, 0));
        s.HangarGroup = hangar.AddComponent<HideShowGroup>();
        s.HangarGroup.Objects = new[] { panel, stage };
        s.Hangar = hangar.AddComponent<VehicleSelectionManager>();
        Transform buttons = Ui("Buttons", panel.transform).transform;
        string[] names = { "Cub", "Stunt", "Jet" };
        // Prices line up with names and AircraftPrefabs: the Cub costs 0.
        int[] prices = { 0, 5000, 20000 };
        s.HangarButtons = new Button[names.Length];
        s.Hangar.VehicleShowModels = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            int model = i;
            s.HangarButtons[i] = Btn(names[i], buttons, () => s.Hangar.ChangeModel(model));
            PurchaseMeta meta = s.HangarButtons[i].gameObject.AddComponent<PurchaseMeta>();
            meta.ItemName = names[i];
            meta.Price = prices[i];
            Img("Lock", s.HangarButtons[i].transform);
            s.Hangar.VehicleShowModels[i] = Obj(names[i] + " Model", stage.transform, Vector3.zero);
            s.Hangar.VehicleShowModels[i].SetActive(false);
        }
        s.Hangar.ButtonContainer = buttons;
        s.Confirm = s.Hangar.Confirm = Btn("Confirm", panel.transform, null);
        s.Price = s.Hangar.Price = Label("Price", panel.transform, "");
        s.Purchase = s.Hangar.PurchaseButton = Btn("Buy", Ui("PurchasePanel", panel.transform).transform, null);
        s.Hangar.Owned = Label("Owned", panel.transform, "Owned").gameObject;
        // Panel and stage start hidden, and the HideShowGroup holds both.
        panel.SetActive(false);
        stage.SetActive(false);
        s.HangarButton.onClick.AddListener(s.Hangar.ShowHangar);
        // The tutorial's crash restart sends "hide_to_hangar": the hangar closes.
        Listen(hangar, "hide_to_hangar", s.HangarGroup.Hide);

        s.PauseMenu = Ui("PauseMenu", canvas);
        ShowHide menu = s.PauseMenu.AddComponent<ShowHide>();
        // Listeners run in the order they are added: pause, show the menu, then the Quit button is
        // switched on.
        s.PauseButton.onClick.AddListener(() => s.GameHandler.Pause());
        s.PauseButton.onClick.AddListener(menu.Show);
        s.Resume = Btn("Resume", s.PauseMenu.transform, () => s.GameHandler.Resume());
        s.Resume.onClick.AddListener(menu.Hide);
        // Quit sends "quit_mission", resumes, then hides the menu.
        s.Quit = Btn("QuitMission", s.PauseMenu.transform, () => MessageDispatcher.SendMessage("quit_mission"));
        s.Quit.onClick.AddListener(() => s.GameHandler.Resume());
        s.Quit.onClick.AddListener(menu.Hide);
        s.Quit.gameObject.AddComponent<ShowOnMissionState>();
        // Switched on with the menu, so its OnEnable looks at the state each time.
        s.PauseButton.onClick.AddListener(() => s.Quit.gameObject.SetActive(true));
        // Resume runs before ResetLevel.Reset because it is added first.
        s.Restart = Btn("Restart", s.PauseMenu.transform, () => s.GameHandler.Resume());
        s.Restart.onClick.AddListener(s.Restart.gameObject.AddComponent<ResetLevel>().Reset);
        s.MoreGames = Btn("MoreGames", s.PauseMenu.transform, null);
        s.MoreGames.gameObject.AddComponent<OpenLink>();
        s.PauseMenu.SetActive(false);

        GameObject fader = Img("Fader", canvas).gameObject;
        // The fader starts at alpha 0.
        fader.AddComponent<CanvasGroup>().alpha = 0;
        s.Fader = fader.AddComponent<FaderPanel>();

        GameObject loading = Ui("Loading", canvas);
        s.Loading = loading.AddComponent<LoadingScreen>();
        s.Loading.View = Label("View", loading.transform, "Loading...").gameObject;
        // Hidden at start; Program reports it as the loading screen.
        s.Loading.View.SetActive(false);
    }

    /// <summary>
    /// The first-start lesson: its own mission (not under the MissionGroup, so no marker), five
    /// lessons and four pages. Its checkpoints start awake, as the tutorial shows the first one in its Start.
    /// </summary>
    static void BuildTutorial(Scene s, Transform canvas)
    {
        // The tutorial mission hangs under the canvas's Tutorial object, away from the
        // MissionGroup.
        GameObject root = Ui("Tutorial", canvas);
        s.Tutorial = root.AddComponent<Tutorial>();
        GameObject mission = Obj("Tutorial Mission", root.transform, Vector3.zero);
        s.TutorialMission = s.Tutorial.TutorialMission = mission.AddComponent<Mission>();
        // Type None, the type TypeColor sends to its default.
        s.TutorialMission.Type = MissionType.None;
        s.TutorialMission.Overrides = new CheckpointsOverride[0];
        // Lesson 4 is at Airport A's origin, where Player.Land brings the aircraft down.
        s.TutorialMission.CheckPoints = new[]
        {
            MakeCheckpoint("Lesson 0", mission.transform, new Vector3(0, 40, 300), true),
            MakeCheckpoint("Lesson 1", mission.transform, new Vector3(-200, 80, 800), true),
            MakeCheckpoint("Lesson 2", mission.transform, new Vector3(400, 80, 700), true),
            MakeCheckpoint("Lesson 3", mission.transform, new Vector3(200, 60, 400), true),
            MakeCheckpoint("Lesson 4", mission.transform, new Vector3(0, 0, 0), true)
        };
        // Page3 shows once the fourth lesson is passed, so the landing is the fifth.
        Checkpoint landing = s.TutorialMission.CheckPoints[4];
        landing.LocationType = CheckPointLocationType.Grounded;
        landing.GetComponent<SphereCollider>().radius = 60;

        string[] texts =
        {
            "Steer with the stick, throttle up to fly.",
            "Follow the radar to the next beacon.",
            "Now land at the airport: slow down and brake.",
            "Well done! You are ready to fly."
        };
        s.Pages = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            s.Pages[i] = Label("Page" + (i + 1), root.transform, texts[i]).gameObject;
            // Pages 1 to 3 close on a click; Page4 stays until End is pressed.
            if (i < 3)
            {
                s.Pages[i].AddComponent<HideOnClick>();
            }
            s.Pages[i].SetActive(false);
        }
        s.Tutorial.Page1 = s.Pages[0];
        s.Tutorial.Page2 = s.Pages[1];
        s.Tutorial.Page3 = s.Pages[2];
        s.Tutorial.Page4 = s.Pages[3];
        // A child of Page4, so it shows only with that page.
        s.TutorialEnd = Btn("End", s.Pages[3].transform, s.Tutorial.EndTutorial);
        // The objects the Tutorial's HideShow list holds: the hangar, shop and pause buttons and
        // the radar switch.
        s.Tutorial.HideShow = new[]
        {
            s.HangarButton.gameObject, s.ShopButton.gameObject, s.PauseButton.gameObject, s.RadarSwitch.gameObject
        };
        s.Tutorial.DisableEnable = new MonoBehaviour[] { s.HangarChecker };
        s.Tutorial.manager = s.Hangar;
    }

    static Color TypeColor(MissionType t)
    {
        switch (t)
        {
            case MissionType.CheckPoint: return Color.yellow;
            case MissionType.Ring: return new Color(0, 1, 1, 1);
            case MissionType.Deliver: return Color.green;
            case MissionType.Drop: return new Color(1, 0.5f, 0, 1);
            case MissionType.TimeAttack: return Color.red;
            // Types with no case, such as None, get white.
            default: return Color.white;
        }
    }

    // Small builders: what the editor's menus would make.

    static GameObject Obj(string name, Transform parent, Vector3 localPos)
    {
        GameObject g = new GameObject(name);
        // With false, the parent's transform does not shift the child; the local position set next
        // is the one kept.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = localPos;
        return g;
    }

    static GameObject Ui(string name, Transform parent)
    {
        // UI objects get a RectTransform from the start.
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        return g;
    }

    static Image Img(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Image>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        // The Image is added first, so the button has a graphic; a null onClick leaves the button
        // with no listener.
        GameObject g = Img(name, parent).gameObject;
        Button b = g.AddComponent<Button>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    /// <summary>
    /// A SwapSprite on g's Image, showing its first sprite as the editor leaves it.
    /// </summary>
    /// <summary>
    /// A mute button: a click switches the sound or the music and swaps the icon.
    /// </summary>
    static AudioUIControl AudioButton(string name, Transform parent, bool music)
    {
        Button b = Btn(name, parent, null);
        AudioUIControl control = b.gameObject.AddComponent<AudioUIControl>();
        control.IsMusic = music;
        control.IsSound = !music;
        control.SpriteSwap = Swap(b.gameObject);
        // The cast gives the conditional one delegate type, since two method groups alone have
        // none.
        b.onClick.AddListener(music ? (UnityAction)control.SwitchMusic : control.SwitchSound);
        b.onClick.AddListener(control.SpriteSwap.Swap);
        return control;
    }

    static SwapSprite Swap(GameObject g)
    {
        SwapSprite swap = g.AddComponent<SwapSprite>();
        // Sprite names come from the object's name, such as "CameraButtonOn" and
        // "CameraButtonOff".
        swap.A = Art(g.name + "On");
        swap.B = Art(g.name + "Off");
        g.GetComponent<Image>().sprite = swap.A;
        return swap;
    }

    static void Listen(GameObject g, string message, UnityAction call)
    {
        MessageListener listener = g.AddComponent<MessageListener>();
        listener.Message = message;
        // A new UnityEvent holds the call, which runs when the named message arrives.
        listener.OnEvent = new UnityEvent();
        listener.OnEvent.AddListener(call);
    }

    static SphereCollider Sphere(GameObject g, float radius, bool trigger)
    {
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.center = center;
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    static Sprite Art(string name)
    {
        // A blank sprite carrying only a name.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        // A blank clip carrying only a name.
        return new AudioClip { name = name };
    }
}

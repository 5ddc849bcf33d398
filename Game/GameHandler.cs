/*
 * Holds game-wide state and a single live instance that other scripts reach through Instance. On
 * START and EXIT_MISSION messages it switches between mission and free roam, broadcasting
 * state_change and then hide_all or show_all. Pause and Resume set Time.timeScale and send
 * game_pause. It also copies the nitro count from the profile, remembers the current airport, and
 * moves the player to that airport's spawn point when a reset is requested.
 */
using System;
using com.ootii.Messages;
using UnityEngine;

public enum PlayState
{
    FreeRoam,
    Mission,
    Editor,
    Tutorial
}

public class GameHandler : MonoBehaviour
{
    public static PlayerProfile Profile;
    public static PlayState State;
    /// <summary>
    /// These fields are static, so they outlive an instance. Awake resets State and
    /// CurrentMissionType, but not Profile or CurrentAirport.
    /// </summary>
    public static MissionType CurrentMissionType = MissionType.None;
    public static int CurrentMissionReward;
    public static GameObject CurrentAirport;

    [HideInInspector]
    public SoundManager SM;

    private static GameHandler inst;

    public GameObject[] Initialize;

    private IShowAd ad;
    private bool resetLanePosition;

    public static GameHandler Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        // The screen does not dim while flying; Pause gives the device back its own sleep setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // A newly awakened instance destroys the older one's object, so the last one to wake
        // becomes Instance.
        if (inst != null)
        {
            Destroy(inst.gameObject);
            inst = null;
        }

        inst = this;
        State = PlayState.FreeRoam;
        CurrentMissionType = MissionType.None;

        MessageDispatcher.AddListener("new_mission_start", StartMission);
        MessageDispatcher.AddListener("mission_exit", OnExit);
        MessageDispatcher.AddListener("update_nitro", UpdateCraft);
        MessageDispatcher.AddListener("airport_enter", OnAirportChange);

    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("new_mission_start", StartMission);
        MessageDispatcher.RemoveListener("mission_exit", OnExit);
        MessageDispatcher.RemoveListener("update_nitro", UpdateCraft);
        MessageDispatcher.RemoveListener("airport_enter", OnAirportChange);
    }

    void InitGameObjects()
    {
        if (Initialize != null)
        {
            for (var i = 0; i < Initialize.Length; i++)
            {
                Initialize[i].SetActive(true);
            }
        }

        // The Initialize objects are switched on now and off again 0.1 seconds later.
        Invoke("HideInitObjects", .1f);
    }

    void HideInitObjects()
    {
        if (Initialize != null)
        {
            for (var i = 0; i < Initialize.Length; i++)
            {
                Initialize[i].SetActive(false);
            }
        }
    }

    void OnAirportChange(IMessage rMessage)
    {
        // In the tutorial, airport changes are ignored, so resets keep using the previous airport.
        if (State == PlayState.Tutorial) return;

        AirportMessageEvent e = rMessage as AirportMessageEvent;
        CurrentAirport = e.Airport;
    }

    void Start()
    {
        UpdateCraft(null);

        if (CurrentAirport == null)
        {
            // The fallback airport is the first child of this object's Airports child.
            CurrentAirport = transform.FindChild("Airports").GetChild(0).gameObject;
        }

        SM = GetComponent<SoundManager>();

        InitGameObjects();
    }

    void OnExit(IMessage rMessage)
    {
        OnMissionEnd();
    }

    void StartMission(IMessage e)
    {
        MissionMessageEvent me = e as MissionMessageEvent;
        // The reward is stored statically before the state switches to mission.
        CurrentMissionReward = me.MissionData.Reward;
        StartMission(me.MissionData);
    }

    public void StartMission(Mission m)
    {
        CurrentMissionType = m.Type;
        State = PlayState.Mission;
        DispatchState();

        MessageDispatcher.SendMessage("hide_all");
    }

    public void OnMissionEnd()
    {
        CurrentMissionType = MissionType.None;
        State = PlayState.FreeRoam;
        DispatchState();

        MessageDispatcher.SendMessage("show_all");
    }

    void DispatchState()
    {
        MessageDispatcher.SendMessage(new GameStateMessageEvent
        {
            State = State,
            Type = "state_change",
            Sender = this
        });
    }

    /// <summary>
    /// Stops game time with timeScale 0 and gives screen sleep back to the system setting. Resume
    /// reverses both and always sets timeScale to 1.
    /// </summary>
    public void Pause(bool hard = false)
    {
        PauseEvent pe = new PauseEvent();
        pe.isPaused = true;
        pe.Type = "game_pause";

        Time.timeScale = 0.0f;
        MessageDispatcher.SendMessage(pe);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

    }

    public void Resume()
    {
        Time.timeScale = 1.0f;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PauseEvent pe = new PauseEvent();
        pe.isPaused = false;
        pe.Type = "game_pause";
        MessageDispatcher.SendMessage(pe);
    }

    void UpdateCraft(IMessage e)
    {
        GameObject player = GameObject.FindWithTag("Player");

        if (player != null)
        {
            GAircraft aircraft = player.GetComponent<GAircraft>();
            // Copies the profile's nitro count to the aircraft. It does nothing when no object is
            // tagged Player.
            aircraft.inputThrottleNitroCount = Profile.Nitro;
        }
    }

    /// <summary>
    /// Only sets a flag; the move happens in the next FixedUpdate, alongside physics.
    /// </summary>
    public void ResetLanePosition()
    {
        resetLanePosition = true;
    }

    /// <summary>
    /// A key press lasts one frame, which may have no physics step, so it is read here.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            ResetLanePosition();
        }
    }

    void FixedUpdate()
    {
        // Places the aircraft at the current airport's SpawnPoint, removes any CrashParticles
        // child and clears the flag, so each request resets the aircraft once.
        if (resetLanePosition)
        {
            
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            GAircraft aircraft = player.GetComponent<GAircraft>();
            Transform spawn = CurrentAirport.transform.FindChild("SpawnPoint");
            Transform crashParticles = player.transform.FindChild("CrashParticles");

            aircraft.placeAt(spawn.gameObject, true, 0);

            if (crashParticles != null)
            {
                Destroy(crashParticles.gameObject);
            }
            aircraft.ignore_check_simulation_broken();


            resetLanePosition = false;
        }
    }
}

/*
 * Defines the mission handler contract and the Mission component placed in the world. Mission
 * offers a mission, starts it and relays checkpoint and end messages to the chosen handler. A
 * Player entering its trigger sends an invite, AcceptMission picks a handler by Type, and
 * SetMission subscribes listeners and starts the mission, optionally behind the loading screen.
 * COMPLETED, QUIT and FAILED each call the matching handler method and then ExitMission.
 * ExitMission unsubscribes, stops any timer, sends EXIT_MISSION and clears the handler.
 */
using System;
using Assets.Scripts;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts
{
    /// <summary>
    /// Implemented by the per-type mission logic. Mission sets the Mission property before starting
    /// a handler and calls ClearUp on it at exit.
    /// </summary>
    public interface IMissionHandler
    {
        void OnStart();
        void OnFinish();
        void ClearUp();
        void OnCheckPoint(int id = -1);
        void OnCheckPointSuccess(int id = -1);
        void OnCheckpointOut(int id = -1);
        void Update();
        void OnFailed();
        void OnQuit();
        Mission Mission { get; set; }
    }
}

[Serializable]
public class CheckpointsOverride
{
    public CheckPointLocationType Location;
    public CheckPointType Type;
}

public class Mission : MonoBehaviour
{
    /// <summary>
    /// Event category sent to Analytics when a mission is accepted.
    /// </summary>
    const string MissionConst = "Mission";
    public MissionType Type;
    public Checkpoint[] CheckPoints;
    public CheckpointsOverride [] Overrides;
    public int Reward = 500;
    public bool Timer;
    /// <summary>
    /// Sent as the timer length when Timer is set; MissionInvitePanel also displays it.
    /// </summary>
    public int Time;

    IMissionHandler Handler;
    /// <summary>
    /// Radar landmark key, taken once in Start from LandmarkID, so that Show and Hide refer to the
    /// same landmark.
    /// </summary>
    private int landmarkID;

    // Use this for initialization
    void Start()
    {
        landmarkID = LandmarkID.Next;
        // Init runs 0.1 seconds later through Invoke. A mission whose Type is None never sends
        // INIT.
        Invoke("Init", .1f);
    }

    void OnValidate()
    {
        // Keeps the editor name in step with Type, for example "Mission - Deliver".
        name = "Mission - "+ Type.ToString();
    }

    void Init()
    {
        if (Type == MissionType.None) return;

        MessageDispatcher.SendMessage(new MissionMessageEvent
        {
            MissionData = this,
            Type = MissionEvents.INIT
        });  
    }

    public void Show()
    {
        MessageDispatcher.SendMessage(new LandmarkMessageEvent
        {
            Type = "add",
            MarkID = landmarkID,
            Sender = this,
            MissionObj = this
        });
    }

    public void Hide()
    {
        MessageDispatcher.SendMessage(new LandmarkMessageEvent
        {
            Type = "remove",
            MarkID = landmarkID,
            MissionObj = this
        });
    }

    /// <summary>
    /// A Player entering offers the mission through MISSION_INVITE, which MissionInvitePanel
    /// displays. A RadarRanger entering adds the mission's landmark.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            MessageDispatcher.SendMessage(new MissionMessageEvent
            {
                MissionData = this,
                Type = MissionEvents.MISSION_INVITE
            });
        }
        else if(c.tag == "RadarRanger")
        {
            Show();
        }

    }

    void OnTriggerExit(Collider c)
    {
        if (c.tag == "Player")
        {
           MessageDispatcher.SendMessage(MissionEvents.MISSION_INVITE_HIDE);
        }
        else if (c.tag == "RadarRanger")
        {
            Hide();
        }
    }

    /// <summary>
    /// TimeAttack reuses CheckPointMission, and its timing comes from Timer and Time in
    /// DispatchMissionStart. None or an unknown type leaves Handler null and starts nothing, but
    /// the analytics event is still sent.
    /// </summary>
    public void AcceptMission()
    {
        switch (Type)
        {
            case MissionType.CheckPoint:
                SetMission(new CheckPointMission(), true);
                break;
            case MissionType.Ring:
                SetMission(new RingMission(), true);
                break;
            case MissionType.Deliver:
                SetMission(new DeliveryMission(), true);
                break;
            case MissionType.Drop:
                SetMission(new DropMission(), true);
                break;
            case MissionType.TimeAttack:
                SetMission(new CheckPointMission(), true);
                break;
            case MissionType.None:
                Handler = null;
                break;

            default:
                Handler = null;
                break;
        }

        if (Analytics.gua != null)
        {
            Analytics.gua.sendEventHit(MissionConst, Type.ToString(), null, -1);
        }
    }

    /// <summary>
    /// Listeners added here are removed in ExitMission. With showLoading set and a LoadingScreen
    /// present, the game is paused and DispatchMissionStart runs as the loader's callback;
    /// otherwise it runs at once.
    /// </summary>
    public void SetMission(IMissionHandler mission, bool showLoading)
    {
        Handler = mission;
        Handler.Mission = this;

        MessageDispatcher.AddListener("check_point_enter", OnCheckPointEnter);
        MessageDispatcher.AddListener("check_point_success_action", OnCheckPointSuccess);
        MessageDispatcher.AddListener("check_point_exit", OnCheckPointExit);
        MessageDispatcher.AddListener(MissionEvents.COMPLETED, OnMissionComplete);
        MessageDispatcher.AddListener(MissionEvents.QUIT, OnMissionQuit);
        MessageDispatcher.AddListener(MissionEvents.FAILED, OnFailed);

        if (showLoading)
        {

            if (LoadingScreen.Instance != null)
            {
                GameHandler.Instance.Pause();
                LoadingScreen.Instance.LoadFake(DispatchMissionStart);
            }
            else
            {
                DispatchMissionStart();
            }
        }
        else
        {
            DispatchMissionStart();
        }
    }

    void DispatchMissionStart()
    {
        // Resuming here undoes the Pause from SetMission when the loading screen was used.
        GameHandler.Instance.Resume();

        // Handlers listen for time_event_zero to fail the mission once this timer runs out.
        if (Timer)
        {
            MessageDispatcher.SendMessage(new TimerMessageEvent
            {
                Time = Time,
                Type = "time_event_start",
                Sender = this
            });
        }


        // GameHandler listens for this to enter mission state and send hide_all.
        MessageDispatcher.SendMessage(new MissionMessageEvent 
        {
            Type = MissionEvents.START,
            MissionData = this
        });

        if (Handler != null)
        {
            Handler.OnStart();
        }
    }

    void OnCheckPointSuccess(IMessage rMessage)
    {
        if (Handler != null)
        {
            // Checkpoint messages are read as ObjectiveMessageEvent, and their ID is the index
            // that the handler stored in ObjectiveID.
            ObjectiveMessageEvent ome = rMessage as ObjectiveMessageEvent;
            Handler.OnCheckPointSuccess(ome.ID);
        }
    }

    void OnMissionQuit(IMessage rMessage)
    {
        if (Handler != null)
        {
            Handler.OnQuit();
        }
        ExitMission();
    }

    void OnMissionComplete(IMessage rMessage)
    {
        // The reward is added and saved before the handler's OnFinish and the exit.
        GameHandler.Profile.Cash += Reward;
        Data.SaveProgress(GameHandler.Profile);
        MessageDispatcher.SendMessage("update_cash");

        if (Handler != null)
        {
            Handler.OnFinish();
        }
        ExitMission();
    }

    void OnCheckPointExit(IMessage rMessage)
    {
        if (Handler != null)
        {
            ObjectiveMessageEvent ome = rMessage as ObjectiveMessageEvent;
            Handler.OnCheckpointOut(ome.ID);
        }
    }

    void OnCheckPointEnter(IMessage rMessage)
    {
        if (Handler != null)
        {
            ObjectiveMessageEvent ome = rMessage as ObjectiveMessageEvent;
            Handler.OnCheckPoint(ome.ID);
        }
    }

    void OnFailed(IMessage rMessage)
    {
        if (Handler != null)
        {
            Handler.OnFailed();
        }
        ExitMission();
    }

    /// <summary>
    /// The timer is stopped only if this mission started one. EXIT_MISSION lets GameHandler return
    /// to free roam before the handler clears its checkpoints and listeners.
    /// </summary>
    public void ExitMission()
    {
        MessageDispatcher.RemoveListener("check_point_enter", OnCheckPointEnter);
        MessageDispatcher.RemoveListener("check_point_success_action", OnCheckPointSuccess);
        MessageDispatcher.RemoveListener("check_point_exit", OnCheckPointExit);
        MessageDispatcher.RemoveListener(MissionEvents.COMPLETED, OnMissionComplete);
        MessageDispatcher.RemoveListener(MissionEvents.QUIT, OnMissionQuit);
        MessageDispatcher.RemoveListener(MissionEvents.FAILED, OnFailed);

        if (Timer)
        {
            MessageDispatcher.SendMessage("time_event_stop");
        }

        MessageDispatcher.SendMessage(MissionEvents.EXIT_MISSION);
        Handler.ClearUp();
        Handler = null;
    }

    public void Update()
    {
        if (Handler != null)
        {
            Handler.Update();
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawIcon(transform.position, "mission.png");
    }
}

public partial class MissionEvents
{
    /// <summary>
    /// Message names shared by Mission, the handlers, GameHandler and the invite panel. GameHandler
    /// subscribes to START and EXIT_MISSION by their literal strings.
    /// </summary>
    public const string INIT = "mission_init";
    public const string MISSION_INVITE = "show_mission_invite";
    public const string MISSION_INVITE_HIDE = "hide_mission_invite";
    public const string COMPLETED = "mission_complete";
    public const string QUIT = "quit_mission";
    public const string FAILED = "failed_mission";
    public const string EXIT_MISSION = "mission_exit";
    public const string START  = "new_mission_start";
    public const string RESTART = "mission_restart";
}

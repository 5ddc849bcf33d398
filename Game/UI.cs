/*
 * String constants that name message types for the ootii MessageDispatcher, grouped for hub,
 * tutorial, landmark and mission use. The dispatcher matches types by exact string, so a sender
 * and a listener must use the same value, such as check_point_success_action sent by ActionButton.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainHubEvents
{
    public const string VEHICLE_CHANGE = "vehicle_change";
    public const string FUEL_CHANGE = "fuel_change";
    public const string NEXT_ENABLE = "next_enable";
    public const string NEXT_DISABLED = "next_disabled";
    /// <summary>
    /// InitLoader sends the literal update_cash, so changing this value would stop those messages
    /// reaching listeners that use this constant.
    /// </summary>
    public const string UPDATE_CASH = "update_cash";
    public const string SHOW_PURCHASE_PANEL = "show_purchase_panel";
    public const string SHOW_FUEL_PANEL = "show_fuel_panel";
    public const string ON_VEHICLE_LOCK = "on_vehicle_lock";
    public const string ON_VEHICLE_LOCK_FREE = "on_vehicle_lock_free";
    public const string BEFORE_RACE_START = "before_race_start";
    public const string REPAIR_COMPLETE = "repair_complete";
    public const string REPAIR_FAIL = "repair_fail";
    public const string ON_REPAIR_STATUS = "on_repair_status";
    public const string NO_CASH = "no_cash";
    public const string ON_PURCHASE = "purchase";
    public const string INIT_REWARD_VID = "init_reward_vid";
    public const string ON_MESSAGE_CLOSE = "on_message_close"; 
    public const string FADE_IN = "fade_in";
    public const string FADE_OUT = "fade_out";
}

public class TutorialEvents
{
    public const string ON_PAGE_DONE = "on_page_done";
    public const string ON_TUTORIAL_DONE = "on_tutorial_done"; 
    public const string ON_NEXT_PAGE = "on_next_page";
}

public class LandmarkEvent
{
    /// <summary>
    /// These values are short common words, so any other message type using the same string, such
    /// as add, is delivered to the same listeners.
    /// </summary>
    public const string ADD = "add";
    public const string REMOVE = "remove";
    public const string HIDE = "hide";
    public const string SHOW = "show";
    public const string EMPTY = "empty";
}
public partial class MissionEvents
{
    /// <summary>
    /// ActionButton sends CHECK_POINT_SUCCESS_ACTION in an ObjectiveMessageEvent carrying the
    /// checkpoint's objective ID.
    /// </summary>
    public const string CHECK_POINT_ENTER = "check_point_enter";
    public const string CHECK_POINT_EXIT = "check_point_exit";
    public const string CHECK_POINT_SUCCESS_ACTION = "check_point_success_action";

    public const string NEW_MISSION_START = "new_mission_start";
    public const string SHOW_MISSION_INVITE = "show_mission_invite";
    public const string HIDE_MISSION_INVITE = "hide_mission_invite";
    public const string HIDE_ALL = "hide_all";
    public const string SHOW_ALL = "show_all";

    public const string MISSION_COMPLETE = "mission_complete";
    public const string MISSION_EXIT = "mission_exit";
    public const string QUIT_MISSION = "quit_mission";
    public const string FAILED_MISSION = "failed_mission";

    public const string MISSION_INIT = "mission_init";

    public const string ON_RING = "on_ring";
    public const string ON_BEACON = "on_beacon";
    public const string ON_PACKAGE = "on_package";
}

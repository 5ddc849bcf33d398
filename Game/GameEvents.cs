/*
 * Names game events as string constants, so code that raises an event and code that reacts to it
 * can refer to one shared value. The constants are grouped by topic: race flow and laps, sound and
 * music muting, PILON_HIT and goals, the plane leaving or entering an area, throttle and speed
 * locks, QTE outcomes, UI and radar, timed events, pick-ups, nitro, airports and aircraft ground
 * state. Every value shown is distinct, and matching relies on the exact strings, so renaming a
 * value changes which handlers see it.
 */
using UnityEngine;
using com.ootii.Messages;

public class GameEvents
{
    public const string GAME_START = "game_start";
    public const string GAME_PAUSE = "game_pause";
    public const string GAME_FINISH = "game_finish";
    public const string GAME_LEVEL_LOADED = "game_level_loaded";

    /// <summary>
    /// GAME_FINISH_POST is a separate key from GAME_FINISH, so a handler for one does not receive
    /// the other.
    /// </summary>
    public const string GAME_FINISH_POST = "game_finish_post";

    public const string GAME_LAP_CHANGE = "game_lap_change";
    public const string GAME_SET_LAPS = "game_set_laps";
    public const string GAME_LAST_GOAL = "game_last_goal";
    public const string GAME_NEXT_SEGMENT = "game_next_segment";
    public const string GAME_NEXT_CHECKPOINT = "game_next_checkpoint";

    public const string GAME_NEW_RECORD = "game_new_record";

    public const string GAME_ON_NEXT_PATH = "game_on_next_path";

    public const string ON_PATH_END = "on_path_end";

    public const string MUTE_SOUND = "mute_sound";
    public const string UNMUTE_SOUND = "unmute_sound";

    public const string MUTE_MUSIC = "mute_music";
    public const string UNMUTE_MUSIC = "unmute_music";

    public const string PILON_HIT = "pilon_hit";

    public const string GOAL_NEXT = "goal_next";
    public const string GOAL_HIT = "goal_hit";
    public const string GOAL_SUCCESS = "goal_success";
    public const string GOAL_MISS = "goal_miss";

    /// <summary>
    /// The PLANE_OUT group has a plain key plus left, right, center and bound variants, while the
    /// PLANE_IN group below mirrors it without a bound variant.
    /// </summary>
    public const string PLANE_OUT = "plane_out";
    public const string PLANE_OUT_LEFT = "plane_out_left";
    public const string PLANE_OUT_RIGHT = "plane_out_right";
    public const string PLANE_OUT_CENTER = "plane_out_center";
    public const string PLANE_OUT_BOUND = "plane_out_bound";

    /// <summary>
    /// Lock and unlock come in pairs for throttle and speed, as mute and unmute do for sound and
    /// music above.
    /// </summary>
    public const string PLANE_THROTTLE_LOCK = "plane_throttle_lock";
    public const string PLANE_THROTTLE_UNLOCK = "plane_throttle_unlock";
    public const string PLANE_SPEED_LOCK = "plane_speed_lock";
    public const string PLANE_SPEED_UNLOCK = "plane_speed_unlock";

    public const string PLANE_CORRECT_ANGLE = "plane_correct_angle";

    public const string PLANE_IN = "plane_in";
    public const string PLANE_IN_LEFT = "plane_in_left";
    public const string PLANE_IN_RIGHT = "plane_in_right";
    public const string PLANE_IN_CENTER = "plane_in_center";

    public const string QTE_INITIATED = "qte_initiated";
    public const string QTE_COMPLETE = "qte_complete";
    public const string QTE_FAILED = "qte_failed";

    public const string UI_LOCK = "ui_lock";
    public const string RACE_RESET = "race_reset";

    public const string VEHICLE_SET = "vehicle_set";

    public const string RADAR_SWEEP = "radar_sweep";

    public const string RADAR_HIDE_BLIPS = "radar_hide_blips";
    public const string RADAR_SHOW_BLIPS = "radar_show_blips";

    public const string SHOW_ACTION_BUTTON = "show_action_button";
    public const string HIDE_ACTION_BUTTON = "hide_action_button";

    /// <summary>
    /// Start, stop and zero are three distinct keys, so reaching zero has its own value apart from
    /// stop.
    /// </summary>
    public const string TIME_EVENT_START = "time_event_start";
    public const string TIME_EVENT_STOP = "time_event_stop";
    public const string TIME_EVENT_ZERO = "time_event_zero";

    public const string STATE_CHANGE = "state_change";
    public const string PICK_UP = "pick_up";

    public const string UPDATE_NITRO = "update_nitro";

    public const string AIRPORT_ENTER = "airport_enter";
    public const string AIRPORT_EXIT = "airport_exit";

    public const string AIRCRAFT_CRASH = "aircraft_crash";
    public const string AIRCRAFT_GROUNDED = "aircraft_grounded";
    public const string AIRCRAFT_AIRBORNE = "aircraft_airborne";

    /// <summary>
    /// AIRCRAFT_GROUND_CONTACT is its own key and not an alias of AIRCRAFT_GROUNDED.
    /// </summary>
    public const string AIRCRAFT_GROUND_CONTACT = "aircraft_ground_contact";

    public const string HIDE_TO_HANGAR = "hide_to_hangar";
}

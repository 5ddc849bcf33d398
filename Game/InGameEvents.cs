/*
 * Message classes for the ootii dispatcher. Each one carries the data for one kind of game message
 * alongside base Message fields such as Type and Sender.
 */
using UnityEngine;
public class AirportMessageEvent : com.ootii.Messages.Message
{
    public GameObject Airport;
}
public class CheckPointMessageEvent : com.ootii.Messages.Message
{
    public Checkpoint ChkPoint;
}

public class GameStateMessageEvent : com.ootii.Messages.Message
{
    public PlayState State;
}

public class InfoMessageEvent : com.ootii.Messages.Message
{
    public InfoMessage Info;
}
public class LandmarkMessageEvent : com.ootii.Messages.Message
{
    public int MarkID;
    public Mission MissionObj;
    public Checkpoint CheckPointObj;
}
public class MissionMessageEvent : com.ootii.Messages.Message
{
    public Mission MissionData;
}

public class ObjectiveMessageEvent : com.ootii.Messages.Message
{   
    /// <summary>
    /// -1 is the default when no objective ID is set, and ActionButton fills it from the
    /// checkpoint's ObjectiveID.
    /// </summary>
    public int ID = -1;
}
public class PauseEvent : com.ootii.Messages.Message
{
    public bool isPaused;
}
public class PickUpMessageEvent : com.ootii.Messages.Message
{
    public string GroupID;
    public int Total;
    public int Current;
}

public class TimerMessageEvent : com.ootii.Messages.Message
{
    public int Time;
}
public class TransitionMessageEvent : com.ootii.Messages.Message
{
    public float Delay;
    public event System.Action OnFadeIn;
    public event System.Action OnFadeOut;
    /// <summary>
    /// These invoke the event without a null check, so a handler must be subscribed before either
    /// is called. Clear removes all handlers from both events.
    /// </summary>
    public void CallOnFadeIn() { OnFadeIn(); }
    public void CallOnFadeOut() { OnFadeOut(); }
    public void Clear() {
        OnFadeIn = null;
        OnFadeOut = null;
    }
        
}

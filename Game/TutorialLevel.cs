/*
 * Runs a tutorial over the mission's checkpoints one at a time. Every checkpoint is numbered by
 * index, and only the active one gets a pass-through trigger. Entering a normal checkpoint
 * advances at once. Entering a Grounded checkpoint arms a landing check, and Update advances only
 * after aircraft_grounded arrives while it is armed; leaving the checkpoint disarms it. Next sends
 * on_beacon and on_next_page, and sends mission_complete after the last checkpoint.
 */
using UnityEngine;
using com.ootii.Messages;

public class TutorialLevel : IMissionHandler
{
    Mission currentMission;
    /// <summary>
    /// Index of the active checkpoint; only Next raises it.
    /// </summary>
    int currentCheckPoint;

    public void OnStart()
    {
        InfoQueue.AddMessage("Tutorial");
        InfoQueue.NextMessage();

        currentMission.CheckPoints[currentCheckPoint].ShowBeacon();
        currentMission.CheckPoints[currentCheckPoint].Show();
        currentMission.CheckPoints[currentCheckPoint].Init();

        currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();

        for (int i = 0; i < currentMission.CheckPoints.Length; i++)
        {
            // Every checkpoint must carry an ObjectiveID; its ID becomes the index that
            // OnCheckPoint and OnCheckpointOut use.
            currentMission.CheckPoints[i].gameObject.GetComponent<ObjectiveID>().ID = i;
        }

        // aircraft_grounded comes from PlaneState when the plane slows inside an airport; ClearUp
        // removes this listener.
        MessageDispatcher.AddListener("aircraft_grounded", OnGrounded);
    }

    void OnGrounded(IMessage rMessage)
    {
        isGrounded = true;
    }

    public void OnFinish()
    {
        InfoQueue.AddMessage("Well done!");
        InfoQueue.NextMessage();
        MessageDispatcher.SendMessage("on_tutorial_done");
    }

    public void OnQuit()
    {
    }

    public void OnFailed()
    {
        
        InfoQueue.AddMessage("That's Too bad!", 0xFF5555FFU);
        InfoQueue.NextMessage();
    }

    public void ClearUp()
    {
        for (int i = 0; i < currentMission.CheckPoints.Length; i++)
        {
            currentMission.CheckPoints[i].Hide();
            currentMission.CheckPoints[i].HideBeacon();
            GameObject.Destroy(currentMission.CheckPoints[i].GetComponent<PassTroughTrigger>());
        }
        MessageDispatcher.RemoveListener("aircraft_grounded", OnGrounded);
    }

    public void OnCheckPoint(int id = -1)
    {
        // id comes from the trigger, and only the active checkpoint has one, so id matches
        // currentCheckPoint.
        if (currentMission.CheckPoints[id].LocationType == CheckPointLocationType.Grounded)
        {
            checkForGrounded = true;
            // Clearing isGrounded throws away any landing reported before the plane entered.
            isGrounded = false;
        }
        else
        {
            Next();
        }
    }

    void Next()
    {
        MessageDispatcher.SendMessage("on_beacon");
        currentMission.CheckPoints[currentCheckPoint].Hide();
        GameObject.Destroy(currentMission.CheckPoints[currentCheckPoint].GetComponent<PassTroughTrigger>());

        InfoQueue.AddMessage("Alright!");
        InfoQueue.NextMessage();

        MessageDispatcher.SendMessage("on_next_page");
        // With 3 checkpoints, finishing index 2 sends mission_complete instead of arming another.
        if (currentCheckPoint < currentMission.CheckPoints.Length - 1)
        {
            currentMission.CheckPoints[++currentCheckPoint].Show();
            currentMission.CheckPoints[currentCheckPoint].ShowBeacon();
            currentMission.CheckPoints[currentCheckPoint].Init();
            currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();
        }
        else
        {
            MessageDispatcher.SendMessage("mission_complete");
        }
    }

    public void OnCheckPointSuccess(int id = -1)
    {
        Debug.Log("OnOut");
    }

    public void OnCheckpointOut(int id = -1)
    {
        // Leaving a Grounded checkpoint disarms the check, so the plane must re-enter and land to
        // advance.
        if (currentMission.CheckPoints[id].LocationType == CheckPointLocationType.Grounded)
        {
            // Handle the airplane has ascended
            checkForGrounded = false;
        }
    }

    /// <summary>
    /// Set while the plane is inside a Grounded checkpoint and has not yet landed.
    /// </summary>
    bool checkForGrounded = false;

    /// <summary>
    /// Set by aircraft_grounded; it only counts while checkForGrounded is set.
    /// </summary>
    bool isGrounded = false;

    /// <summary>
    /// Entering a Grounded checkpoint clears isGrounded, so only a landing made inside it advances.
    /// </summary>
    public void Update()
    {
        if(checkForGrounded && isGrounded)
        {
            // Disarming before Next means one landing advances exactly one checkpoint.
            checkForGrounded = false;
            Next();
        }
    }

    public Mission Mission
    {
        get { return currentMission; }
        set { currentMission = value;}
    }
}

/*
 * Runs a drop mission over the mission's checkpoints, one at a time. OnStart arms the first
 * checkpoint with a pass-through trigger, numbers every checkpoint and randomly turns some into
 * drop zones, always including the last. A plain checkpoint advances on OnCheckPoint. A drop zone
 * advances only on OnCheckPointSuccess, which spawns a crate at the player. Next hides the current
 * checkpoint, strips the components added to it, and either arms the next one or sends
 * mission_complete. Mission must be set before OnStart.
 */
using UnityEngine;
using com.ootii.Messages;

public class DropMission : IMissionHandler
{
    Mission currentMission;
    /// <summary>
    /// Index of the active checkpoint; it starts at 0 and only Next changes it, always upward.
    /// </summary>
    int currentCheckPoint;

    public void OnStart()
    {
        InfoQueue.AddMessage("Mission started.");
        InfoQueue.AddMessage("Fly trough the beacons.", 0x33B976FFU, 0);
        InfoQueue.AddMessage("Drop the package!", 0x33B976FFU, 0);
        InfoQueue.AddMessage("Check the radar where to go.", 0x33B976FFU, 0);
        InfoQueue.NextMessage();

        currentMission.CheckPoints[currentCheckPoint].ShowBeacon();
        currentMission.CheckPoints[currentCheckPoint].Show();
        currentMission.CheckPoints[currentCheckPoint].Init();
        // Only the active checkpoint gets a trigger, so entries into later checkpoints go
        // unreported until Next arms them.
        currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();

        for (int i = 0; i < currentMission.CheckPoints.Length; i++)
        {
            // Every checkpoint must already carry an ObjectiveID; its ID becomes the array index,
            // which the trigger sends back in its messages.
            currentMission.CheckPoints[i].gameObject.GetComponent<ObjectiveID>().ID = i;
            // The last index is always a drop zone and each other one has about an even chance.
            // For example, with 3 checkpoints index 2 is always a DropZone, while 0 and 1 each
            // depend on Random.value.
            if (i == currentMission.CheckPoints.Length - 1 || UnityEngine.Random.value > 0.5f)
            {
                currentMission.CheckPoints[i].Type = CheckPointType.DropZone;
                currentMission.CheckPoints[i].gameObject.AddComponent<ShowActionButton>();
            }
        }

        // A timer reaching zero fails the mission; ClearUp removes this listener.
        MessageDispatcher.AddListener("time_event_zero", OnTimerZero);
    }

    void OnTimerZero(IMessage rMessage)
    {
        MessageDispatcher.SendMessage("failed_mission");
    }

    public void OnFinish()
    {
        // Turns the last checkpoint, which OnStart always made a drop zone, back into a plain
        // checkpoint; OnQuit and OnFailed do the same.
        currentMission.CheckPoints[currentMission.CheckPoints.Length-1].Type = CheckPointType.CheckPoint;
    }

    public void OnQuit()
    {
        currentMission.CheckPoints[currentMission.CheckPoints.Length - 1].Type = CheckPointType.CheckPoint;
    }

    public void OnFailed()
    {
        currentMission.CheckPoints[currentMission.CheckPoints.Length - 1].Type = CheckPointType.CheckPoint;
    }

    public void OnCheckPoint(int id = -1)
    {
        // The id argument is ignored; only the active checkpoint's type decides, so entering a
        // drop zone does not advance here.
        if (currentMission.CheckPoints[currentCheckPoint].Type == CheckPointType.CheckPoint)
        {
            MessageDispatcher.SendMessage("on_beacon");
            Next();
        }
    }

    public void OnCheckPointSuccess(int id = -1)
    {
        if (currentMission.CheckPoints[currentCheckPoint].Type == CheckPointType.DropZone)
        {
            MessageDispatcher.SendMessage("on_package");
            GameObject package = GameObject.Instantiate(PrefabManager.Instance.DropCrate);
            package.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
            Next();
        }
    }

    void Next()
    {
        Debug.Log("-" + currentCheckPoint);
        currentMission.CheckPoints[currentCheckPoint].Hide();   
        GameObject.Destroy(currentMission.CheckPoints[currentCheckPoint].GetComponent<PassTroughTrigger>());
        // Only drop zones were given a ShowActionButton, so plain checkpoints skip this.
        if (currentMission.CheckPoints[currentCheckPoint].GetComponent<ShowActionButton>() != null)
        {
            GameObject.Destroy(currentMission.CheckPoints[currentCheckPoint].GetComponent<ShowActionButton>());
        }
        InfoQueue.AddMessage("Alright!");
        InfoQueue.NextMessage();

        // With 4 checkpoints, indexes 0 to 2 arm the next one, while finishing index 3 sends
        // mission_complete instead.
        if (currentCheckPoint < currentMission.CheckPoints.Length - 1)
        {
            // The pre-increment moves the index before the next checkpoint is shown and armed.
            currentMission.CheckPoints[++currentCheckPoint].Show();
            currentMission.CheckPoints[currentCheckPoint].ShowBeacon();
            currentMission.CheckPoints[currentCheckPoint].Init();
            currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();
        }
        else
        {
            MessageDispatcher.SendMessage("mission_complete");
        }
        Debug.Log("+" + currentCheckPoint);
    }

    public void OnCheckpointOut(int id = -1)
    {
    }

    public void Update()
    {
    }

    public Mission Mission
    {
        get { return currentMission; }
        set { currentMission = value; }
    }

    /// <summary>
    /// Hides every checkpoint, strips what this mission added and turns drop zones back into plain
    /// checkpoints, so the mission can be taken again.
    /// </summary>
    public void ClearUp()
    {
        foreach (Checkpoint cp in currentMission.CheckPoints)
        {
            cp.Hide();
            cp.Type = CheckPointType.CheckPoint;
            GameObject.Destroy(cp.GetComponent<PassTroughTrigger>());
            GameObject.Destroy(cp.GetComponent<ShowActionButton>());
        }
        MessageDispatcher.SendMessage("hide_action_button");
        MessageDispatcher.RemoveListener("time_event_zero", OnTimerZero);
    }
}

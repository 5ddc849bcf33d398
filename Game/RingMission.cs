/*
 * Runs a ring mission. OnStart spawns one ring per checkpoint at a random height above the ground
 * below it, each with a pass-through trigger and an ObjectiveID equal to the checkpoint index.
 * Rings can be passed in any order. OnCheckPoint destroys a ring, hides its checkpoint and sends
 * mission_complete once all rings are passed. A timer reaching zero fails the mission. Mission
 * must be set before OnStart.
 */
using UnityEngine;
using com.ootii.Messages;

public class RingMission : IMissionHandler
{
    Mission currentMission;
    public bool Ordered = false;

    /// <summary>
    /// Number of rings to pass, set from the checkpoint count in OnStart.
    /// </summary>
    uint RingCount;
    uint currentCount = 0;

    public void OnStart()
    {
        InfoQueue.AddMessage("Mission started.");
        InfoQueue.AddMessage("Fly trough rings!", 0x33B976FFU, 0);
        InfoQueue.AddMessage("Check the radar where to go.", 0x33B976FFU, 0);
        InfoQueue.NextMessage();

        // Parallel to CheckPoints; a slot becomes null once its ring is passed.
        rings = new GameObject[currentMission.CheckPoints.Length];

        for (int i = 0; i < currentMission.CheckPoints.Length; i++)
        {
            var checkpoint = currentMission.CheckPoints[i];
            checkpoint.Show();
            checkpoint.ShowBeacon();
            checkpoint.Init();

            var ring = GameObject.Instantiate(PrefabManager.Instance.RingPrefab);
            ring.transform.position = checkpoint.transform.position;
            RandomizeHeight(ring);

            ring.AddComponent<PassTroughTrigger>();
            // The ring, not the checkpoint, carries the trigger, so OnCheckPoint's id is this ring
            // index.
            ring.AddComponent<ObjectiveID>().ID = i;

            rings[i] = ring;
        }

        RingCount = (uint)currentMission.CheckPoints.Length;
        com.ootii.Messages.MessageDispatcher.AddListener("time_event_zero", OnTimerZero);
    }

    void OnTimerZero(IMessage rMessage)
    {
        com.ootii.Messages.MessageDispatcher.SendMessage("failed_mission");
    }

    void RandomizeHeight(GameObject ring)
    {
        Ray ray = new Ray(ring.transform.position, -Vector3.up);
        RaycastHit hit;
        if (Physics.Raycast(ray,out hit))
        {
            // The ray points straight down from the checkpoint, and the ring is placed 0 to 2500
            // units above the ground hit; with no hit, the ring keeps the checkpoint's position.
            ring.transform.position = hit.point + new Vector3(0, Random.value * 2500, 0);
        }
    }

    public void OnFinish()
    {
    }

    public void OnQuit()
    {
    }

    public void OnFailed()
    {
        InfoQueue.AddMessage("That's Too bad!",0xFF5555FFU);
        InfoQueue.NextMessage();
    }

    GameObject[] rings;

    public void ClearUp()
    {
        for (int i = 0; i < currentMission.CheckPoints.Length; i++)
        {
            currentMission.CheckPoints[i].Hide();
            currentMission.CheckPoints[i].HideBeacon();
            // Rings already passed are null here; rings still in place are destroyed.
            GameObject.Destroy(rings[i]);
        }
        MessageDispatcher.RemoveListener("time_event_zero", OnTimerZero);
    }

    public void OnCheckPoint(int id = -1)
    {
        // A passed ring is destroyed and forgotten, so each ring counts once.
        if (rings[id] == null) return;
        OnDestroyRing(rings[id]);
        rings[id] = null;
        currentCount++;
        currentMission.CheckPoints[id].Hide();
        currentMission.CheckPoints[id].HideBeacon();
        InfoQueue.AddMessage("Alright!");
        InfoQueue.NextMessage();
        MessageDispatcher.SendMessage("on_ring");
        // With 5 checkpoints, the mission completes on the fifth distinct ring.
        if (currentCount == RingCount)
        {
            MessageDispatcher.SendMessage("mission_complete");
        }
    }

    void OnDestroyRing(GameObject ring)
    {
        GameObject.Destroy(ring);
    }

    public void OnCheckPointSuccess(int id = -1)
    {
        // The success event only shows a message; it does not advance anything.
        InfoQueue.AddMessage("Alright!");
        InfoQueue.NextMessage();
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
        set { currentMission = value;}
    }
}

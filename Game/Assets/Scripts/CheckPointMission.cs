/*
 * Runs a mission in which the player passes the checkpoints in array order, with one active at a
 * time. Mission sets the Mission property first, then calls OnStart and sends each
 * check_point_enter message to OnCheckPoint. When the mission ends it calls OnFinish, OnFailed or
 * OnQuit, and then ClearUp. currentCheckPoint is the index of the checkpoint this handler has
 * given a PassTroughTrigger. Each pass moves it on, and passing the last checkpoint sends
 * MissionEvents.COMPLETED.
 */
using Assets.Scripts;

namespace Assets.Scripts
{
    using com.ootii.Messages;
    using UnityEngine;

    /// <summary>
    ///  Check Point Mission.
    /// </summary>
    public class CheckPointMission : global::IMissionHandler
    {
        Mission currentMission;
        /// <summary>
        /// Index into currentMission.CheckPoints of the active checkpoint. It starts at 0 because
        /// AcceptMission creates a new handler each time.
        /// </summary>
        private int currentCheckPoint;

        public void OnStart()
        {
            // Priority 100 makes the sort in InfoQueue put this message ahead of the two
            // priority-0 hints, and NextMessage shows it at once.
            InfoQueue.AddMessage("Mission started.", 0x33B976FF, 100);
            InfoQueue.AddMessage("Fly trough the beacons.", 0x33B976FF);
            InfoQueue.AddMessage("Check the radar where to go.", 0x33B976FF);
            InfoQueue.NextMessage();

            currentMission.CheckPoints[currentCheckPoint].ShowBeacon();

            currentMission.CheckPoints[currentCheckPoint].Show();
            currentMission.CheckPoints[currentCheckPoint].Init();

            // Only the active checkpoint gets a PassTroughTrigger. OnCheckPoint destroys it before
            // adding one to the next checkpoint.
            currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();

            // Sets each checkpoint's ObjectiveID to its position in the array.
            for (int i = 0; i < currentMission.CheckPoints.Length; i++)
            {
                currentMission.CheckPoints[i].gameObject.GetComponent<ObjectiveID>().ID = i;
            }

            // Removed again in ClearUp. OnTimerZero turns the timer reaching zero into FAILED,
            // which Mission routes back to OnFailed.
            MessageDispatcher.AddListener("time_event_zero", OnTimerZero);
        }

        void OnTimerZero(IMessage rMessage)
        {
            MessageDispatcher.SendMessage(MissionEvents.FAILED);
        }

        public void OnFinish()
        {
            InfoQueue.AddMessage("Well done!", 0x33B976FF, 100);
            InfoQueue.NextMessage();
        }

        public void OnQuit()
        {
            
        }

        public void OnFailed()
        {
            InfoQueue.AddMessage("That's Too bad!", 0xFF5555FF, 100);
            InfoQueue.NextMessage();
        }

        public void ClearUp()
        {
            foreach (Checkpoint cp in currentMission.CheckPoints)
            {
                cp.Hide();
                cp.HideBeacon();
                Object.Destroy(cp.GetComponent<PassTroughTrigger>());
            }

            MessageDispatcher.RemoveListener("time_event_zero", OnTimerZero);
        }

        /// <summary>
        /// Ignores id and advances by currentCheckPoint alone. With three checkpoints, passes at
        /// index 0 and 1 arm the next one, but index 2 fails the Length-1 test and sends COMPLETED.
        /// </summary>
        public void OnCheckPoint(int id=-1)
        {
            currentMission.CheckPoints[currentCheckPoint].Hide();
            Object.Destroy(currentMission.CheckPoints[currentCheckPoint].GetComponent<PassTroughTrigger>());

            InfoQueue.AddMessage("Alright!", 0x33B976FF, 100);
            InfoQueue.NextMessage();
            MessageDispatcher.SendMessage("on_beacon");
            if (currentCheckPoint < currentMission.CheckPoints.Length-1)
            {

                // The pre-increment moves the index before the next checkpoint is shown and armed.
                currentMission.CheckPoints[++currentCheckPoint].Show();
                currentMission.CheckPoints[currentCheckPoint].ShowBeacon();
                currentMission.CheckPoints[currentCheckPoint].Init();
                currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();
            }
            else
            {
                MessageDispatcher.SendMessage(MissionEvents.COMPLETED);
            }
        }

        public void OnCheckPointSuccess(int id=-1)
        {
        }

        public void OnCheckpointOut(int id=-1)
        {

        }

        public void Update()
        {
            
        }

        public Mission Mission
        {
            get
            {
                return currentMission;
            }
            set
            {
                currentMission = value;
            }
        }
    }
}

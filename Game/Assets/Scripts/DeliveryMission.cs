/*
 * Runs a delivery mission: checkpoints are taken in array order, and grounded ones count only once
 * the plane has slowed down on them. Mission calls OnStart, routes check_point_enter to
 * OnCheckPoint and routes check_point_success_action to OnCheckPointSuccess. Both paths reach
 * Next, which hides the current checkpoint and strips its components. Next then arms the following
 * checkpoint, or sends COMPLETED after the last one. currentCheckPoint is the cursor they share,
 * and every end path sets the last checkpoint's Type back to CheckPoint.
 */
namespace Assets.Scripts
{
    using System;
    using System.Linq;
    using com.ootii.Messages;
    using UnityEngine;
    using Action = System.Action;
    using Object = UnityEngine.Object;

    public class DeliveryMission : global::IMissionHandler
    {
        Mission currentMission;
        /// <summary>
        /// Index of the active checkpoint. Only Next moves it.
        /// </summary>
        private int currentCheckPoint;

        public void OnStart()
        {
            InfoQueue.AddMessage("Mission started.", 0x33B976FF, 100);
            InfoQueue.AddMessage("Fly trough the beacons.", 0x33B976FF);
            InfoQueue.AddMessage("Drop the package!", 0x33B976FF);
            InfoQueue.AddMessage("Check the radar where to go.", 0x33B976FF);
            InfoQueue.NextMessage();

            currentMission.CheckPoints[currentCheckPoint].ShowBeacon();
            currentMission.CheckPoints[currentCheckPoint].Show();
            currentMission.CheckPoints[currentCheckPoint].Init();
            currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();

            for (int i = 0; i < currentMission.CheckPoints.Length; i++)
            {
                currentMission.CheckPoints[i].gameObject.GetComponent<ObjectiveID>().ID = i;
                // Every grounded checkpoint gets a GroundedCheckPointChecker, which sends
                // check_point_success_action when the player is slow inside it. Plain entry into a
                // grounded checkpoint is ignored by OnCheckPoint.
                if (currentMission.CheckPoints[i].LocationType == CheckPointLocationType.Grounded)
                {
                    currentMission.CheckPoints[i].gameObject.AddComponent<GroundedCheckPointChecker>();
                }
            }

            MessageDispatcher.AddListener("time_event_zero", OnTimerZero);
        }

        void OnTimerZero(IMessage rMessage)
        {
            MessageDispatcher.SendMessage(MissionEvents.FAILED);
        }

        public void OnFinish()
        {
            // OnQuit and OnFailed make the same assignment, so all three end paths leave the last
            // checkpoint's Type set to CheckPoint.
            currentMission.CheckPoints.Last().Type = CheckPointType.CheckPoint;
        }

        public void OnQuit()
        {
            currentMission.CheckPoints.Last().Type = CheckPointType.CheckPoint;
        }

        public void OnFailed()
        {
            currentMission.CheckPoints.Last().Type = CheckPointType.CheckPoint;
        }

        /// <summary>
        /// The entered checkpoint is looked up by id, not by currentCheckPoint. It advances only if
        /// its Type is CheckPoint and it is not grounded; grounded checkpoints wait for
        /// OnCheckPointSuccess.
        /// </summary>
        public void OnCheckPoint(int id = -1)
        {
            if (currentMission.CheckPoints[id].Type == CheckPointType.CheckPoint  &&
                currentMission.CheckPoints[id].LocationType!=CheckPointLocationType.Grounded
                )
            {
                MessageDispatcher.SendMessage("on_beacon");
                Next();
            }
        }

        /// <summary>
        /// Reached through GroundedCheckPointChecker after a slow stop. It fades the screen out
        /// with ResetPlane queued as a fader callback, and Next arms the following checkpoint in
        /// the meantime.
        /// </summary>
        public void OnCheckPointSuccess(int id = -1)
        {
            MessageDispatcher.SendMessage("on_beacon");
            FaderPanel.Instance.CallBacks += ResetPlane;
            FaderPanel.Instance.FadeOut();
            Next();
        }

        /// <summary>
        /// Fader callback. It requests the plane reset, which GameHandler carries out on its next
        /// FixedUpdate, and then calls FadeIn(1.0f).
        /// </summary>
        void ResetPlane()
        {
            GameHandler.Instance.ResetLanePosition();
            FaderPanel.Instance.FadeIn(1.0f);
        }

        void Next()
        {
            Debug.Log("-" + currentCheckPoint);
            currentMission.CheckPoints[currentCheckPoint].Hide();
            Object.Destroy(currentMission.CheckPoints[currentCheckPoint].GetComponent<PassTroughTrigger>());

            // Only grounded checkpoints carry the checker, hence the null check before destroying
            // it.
            if (currentMission.CheckPoints[currentCheckPoint].GetComponent<GroundedCheckPointChecker>() != null)
            {
                Object.Destroy(currentMission.CheckPoints[currentCheckPoint].GetComponent<GroundedCheckPointChecker>());
            }
            
            InfoQueue.AddMessage("Alright!", 0x33B976FF, 100);
            InfoQueue.NextMessage();

            // The last index is Length - 1. Passing it sends COMPLETED instead of arming another
            // checkpoint.
            if (currentCheckPoint < currentMission.CheckPoints.Length - 1)
            {

                currentMission.CheckPoints[++currentCheckPoint].Show();
                currentMission.CheckPoints[currentCheckPoint].ShowBeacon();
                currentMission.CheckPoints[currentCheckPoint].Init();

                currentMission.CheckPoints[currentCheckPoint].gameObject.AddComponent<PassTroughTrigger>();
            }
            else
            {
                MessageDispatcher.SendMessage(MissionEvents.COMPLETED);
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
        /// Hides every checkpoint and strips the triggers and landing checkers this mission added,
        /// so the mission can be taken again.
        /// </summary>
        public void ClearUp()
        {
            MessageDispatcher.RemoveListener("time_event_zero", OnTimerZero);

            foreach (Checkpoint cp in currentMission.CheckPoints)
            {
                cp.Hide();
                Object.Destroy(cp.GetComponent<PassTroughTrigger>());
                Object.Destroy(cp.GetComponent<GroundedCheckPointChecker>());
            }
        }
    }
}

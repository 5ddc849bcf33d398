/*
 * Reports a Player-tagged collider entering or leaving this trigger as an objective message. The
 * message carries this object's ObjectiveID, so the mission handler knows which checkpoint or ring
 * was crossed.
 */
using UnityEngine;
using com.ootii.Messages;

public class PassTroughTrigger : MonoBehaviour 
{
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            MessageDispatcher.SendMessage(new ObjectiveMessageEvent{ Type = "check_point_enter", ID = GetComponent<ObjectiveID>().ID});
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            MessageDispatcher.SendMessage(new ObjectiveMessageEvent{ Type = "check_point_exit", ID = GetComponent<ObjectiveID>().ID });
        }
    }
}

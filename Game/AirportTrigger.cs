/*
 * When a collider tagged Player enters or leaves this trigger, sends airport_enter or airport_exit
 * with this object's parent as the airport. Other colliders are ignored.
 */
using UnityEngine;
using com.ootii.Messages;

public class AirportTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider col) {
        if (col.tag != "Player")
            return;

        MessageDispatcher.SendMessage(new AirportMessageEvent
        {
            Type = "airport_enter",
            Airport = transform.parent.gameObject,
            Sender = this
        });
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag != "Player")
            return;

        MessageDispatcher.SendMessage(new AirportMessageEvent
        {
            Type = "airport_exit",
            Airport = transform.parent.gameObject,
            Sender = this
        });
    }
}

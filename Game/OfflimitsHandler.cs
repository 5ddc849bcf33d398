/*
 * Turns the player back when it leaves this trigger volume. The player is looked up at Start and
 * again on each vehicle_set, because the Player-tagged object can change.
 */
using com.ootii.Messages;
using UnityEngine;

public class OfflimitsHandler : MonoBehaviour
{
    void Start()
    {
        MessageDispatcher.AddListener("vehicle_set", OnVehicleChange);
        OnVehicleChange(null);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("vehicle_set", OnVehicleChange);
    }

    GameObject player;

    void OnTriggerEnter(Collider c)
    {

    }

    void OnTriggerExit(Collider c)
    {
        if(c.gameObject.tag == "Player")
        {
            ForceBack();
        }
    }

    void OnVehicleChange(IMessage rMessage)
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }


    void ForceBack()
    {
        var dir = player.transform.position;
        dir -= new Vector3(0, dir.y,0);
        dir.Normalize();

        // The new velocity points horizontally back toward the world origin and keeps its speed.
        // For example, at (300, 50, 400) dir is (0.6, 0, 0.8), and the velocity becomes -dir times
        // the old speed.
        player.GetComponent<Rigidbody>().velocity = -dir * player.GetComponent<Rigidbody>().velocity.magnitude;
        player.transform.LookAt(dir);
        player.GetComponent<GAircraft>().ignore_check_simulation_broken();
    }
}

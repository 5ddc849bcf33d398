/*
 * Each frame shows ToShow only while the player's aircraft is inside an airport and slower than
 * 10, and hides it otherwise. Airport enter and exit messages set IsWithinPort, and vehicle_set
 * messages find the object tagged Player again.
 */
using UnityEngine;
using com.ootii.Messages;

public class AirportToHangarChecker:MonoBehaviour
{
    private GAircraft Aircraft;
    public GameObject ToShow;
    private bool IsWithinPort = true;
    void Awake()
    {
        MessageDispatcher.AddListener("vehicle_set", OnVehicleSet);
        MessageDispatcher.AddListener("airport_exit", OnAirportExit);
        MessageDispatcher.AddListener("airport_enter", OnAirportEnter);
        // Called directly so that a Player already in the scene is found without waiting for a
        // vehicle_set message.
        OnVehicleSet(null);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("vehicle_set", OnVehicleSet);
        MessageDispatcher.RemoveListener("airport_exit", OnAirportExit);
        MessageDispatcher.RemoveListener("airport_enter", OnAirportEnter);
    }

    void OnAirportEnter(com.ootii.Messages.IMessage rMessage) {
        IsWithinPort = true;
    }

    void OnAirportExit(com.ootii.Messages.IMessage rMessage) {
        IsWithinPort = false;
    }
    void OnVehicleSet(com.ootii.Messages.IMessage rMessage)
    {
        var go = GameObject.FindGameObjectWithTag("Player");
        if (go != null)
        {
            Aircraft = go.GetComponent<GAircraft>();
        }

        
        // A newly set vehicle counts as inside the airport until an airport_exit message arrives.
        IsWithinPort = true;
    }

    void Update()
    {
        if (Aircraft == null)
            return;

        if (Aircraft.isCrashed)
            return;

        if (GameHandler.State == PlayState.Tutorial)
            return;

        // Example: speed 9.9 inside the airport shows ToShow, while speed 10, or any speed after
        // airport_exit, hides it; the earlier returns leave ToShow as last set.
        if (IsWithinPort && Aircraft.speed < 10f)
        {
            ToShow.SetActive(true);
        }
        else {
            ToShow.SetActive(false);
        }
    }
}

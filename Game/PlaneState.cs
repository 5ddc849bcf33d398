/*
 * Watches the player's aircraft each frame and turns its state into messages. A crash is reported
 * once, with particles attached to the aircraft, and the flag rearms when isCrashed clears. Inside
 * an airport, slowing below speed 10 sends aircraft_grounded once, until the speed rises above 10
 * again. The aircraft is refetched on vehicle_set, and airport presence follows the airport_enter
 * and airport_exit messages.
 */
using UnityEngine;
using com.ootii.Messages;

public class PlaneState : MonoBehaviour
{
    public GameObject CrashPartclesPrefab;

    GAircraft aircraft;
    bool hasCrashed = false;
    bool isAirBorne = false;
    bool isInAirport = false;
    /// <summary>
    /// Latch that keeps aircraft_grounded from repeating every frame while the plane sits still.
    /// </summary>
    bool LandingConfirmed = false;

    void Start()
    {
        MessageDispatcher.AddListener("vehicle_set", OnVehicleSet);
        MessageDispatcher.AddListener("airport_enter", OnAirPortEnter);
        MessageDispatcher.AddListener("airport_exit", OnAirPortExit);
        OnVehicleSet(null);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("vehicle_set", OnVehicleSet);
        MessageDispatcher.RemoveListener("airport_enter", OnAirPortEnter);
        MessageDispatcher.RemoveListener("airport_exit", OnAirPortExit);
    }

    void OnAirPortExit(IMessage rMessage)
    {
        isInAirport = false;
    }

    void OnAirPortEnter(IMessage rMessage)
    {
        isInAirport = true;
    }

    void OnVehicleSet(IMessage rMessage)
    {
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if(go != null)
            aircraft = go.GetComponent<GAircraft>();
    }

    void Update()
    {
        // No aircraft until a Player-tagged object is found, at start or on vehicle_set.
        if (aircraft == null)
        {
            return;
        }
        if( !hasCrashed && aircraft.isCrashed)
        {
            hasCrashed = true;
            // Failed goes first, so the stamp ends on "Crashed!" rather than "Failed".
            MessageDispatcher.SendMessage("failed_mission");
            MessageDispatcher.SendMessage("aircraft_crash");
            MessageDispatcher.SendMessage("time_event_stop");

            if(CrashPartclesPrefab != null)
            {
                // It is spawned at the origin and parented without keeping world position, so it
                // ends up at the aircraft's local origin.
                var crashParticlesObj = (GameObject)Instantiate(CrashPartclesPrefab, Vector3.zero, Quaternion.identity);
                // GameHandler's respawn finds and removes it by this name.
                crashParticlesObj.name = "CrashParticles";
                crashParticlesObj.transform.SetParent(aircraft.transform, false);
            }
        }

        if( hasCrashed && !aircraft.isCrashed)
        {
            // Clearing the flag once the aircraft is no longer crashed lets the next crash be
            // reported.
            hasCrashed = false;
        }

        if (isInAirport && !aircraft.isCrashed)
        {
            // Speed exactly 10 neither confirms nor clears: 9 sends aircraft_grounded, 10 changes
            // nothing, and 11 clears the latch.
            if (!LandingConfirmed && aircraft.speed < 10)
            {
                LandingConfirmed = true;
                MessageDispatcher.SendMessage("aircraft_grounded");
            }
            else if (LandingConfirmed && aircraft.speed > 10)
            {
                LandingConfirmed = false;   
            }
        }
    }
}

/*
 * Keeps throttle and brake values set from the cockpit UI and copies them every frame onto the
 * player aircraft. The aircraft is found by its Player tag on start and on each "vehicle_set"
 * message.
 */
using UnityEngine;
using com.ootii.Messages;

public class ATKCockpitInputTranslator : MonoBehaviour {
    public GAircraft Airplane;
    private float enginePower;
    private bool brake;

    public float EnginePower {
        get {
            return enginePower;
        }

        set {
            enginePower = value;
        }
    }

    public bool Brake {
        get {
            return brake;
        }

        set {
            brake = value;
        }
    }

    void Start() {
        MessageDispatcher.AddListener("vehicle_set", OnSetVehicle);
        OnSetVehicle(null);
    }

    void OnDestroy() {
        MessageDispatcher.RemoveListener("vehicle_set", OnSetVehicle);
    }

    void OnSetVehicle(IMessage rMessage) {
        GameObject g = GameObject.FindGameObjectWithTag("Player");
        if (g != null) {
            Airplane = g.GetComponent<GAircraft>();
        }
    }

    void Update() {
        if (Airplane == null) {
            return;
        }

        // Values set while no aircraft is found are kept and applied once one appears.
        Airplane.inputThrottle_output = enginePower;
        // A held brake is sent as -100, and a released brake as 0.
        Airplane.inputBrakes_output = brake ? -100 : 0;
    }

    public void SwitchNitro(bool v) {
        Debug.Log(v);
        if (Airplane == null) {
            return;
        }
        // Nitro bypasses Update and writes at once: 1 turns it on and 0 turns it off, and the call
        // does nothing without an aircraft.
        Airplane.kThrottle_ntr = (v) ? 1 : 0;
    }
}

/*
 * Turns device tilt into aileron and elevator input for the player aircraft. ReCalibrate takes the
 * current accelerometer reading as neutral and builds a window of plus or minus AngleLimit around
 * it on each axis. Each frame, Update maps the reading into 0..1 inside that window, clamps it,
 * flips the Y value, and then shapes it through the curves. The aircraft is looked up again from
 * the Player-tagged object on start and on every "vehicle_set" message.
 */
using UnityEngine;
using com.ootii.Messages;

public class ATKAccInputTranslator : MonoBehaviour {
    public GAircraft Airplane;
    private Vector2 startDir;
    [Header("Min/Max tilt for bounds [0-1]")]
    public float AngleLimitY = 0.4f;
    public float AngleLimitX = 1;
    /// <summary>
    /// Bounds of the tilt window, set only by ReCalibrate and read every frame by Update.
    /// </summary>
    private float limitY, limitYMin, limitX, limitXMin;
    public AnimationCurve XOutput;
    public AnimationCurve YOutput;

    void Start() {
        ReCalibrate();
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

        // Example: a neutral y of -0.5 with AngleLimitY 0.4 gives a window of -0.9..-0.1, so a
        // reading of -0.5 maps to 0.5, and 1 - 0.5 stays 0.5.
        float calY = Normalize(Input.acceleration.y, limitYMin, limitY);
        // The clamp means tilt beyond the window saturates instead of passing 0..1 to the curve,
        // and the flip makes a higher y reading give a lower elevator value.
        calY = 1 - Mathf.Clamp(calY, 0,1);
        calY = YOutput.Evaluate(calY);
        float calX = Normalize(Input.acceleration.x, limitXMin, limitX);
        calX = Mathf.Clamp(calX, 0, 1);
        calX = XOutput.Evaluate(calX);

        Airplane.inputAilerons_output = calX;
        Airplane.inputElevator_output = calY;
    }

    private float NormalizeInput(float input) {
        float v = 0.5f;
        v += 0.5f * input;
        return v;
    }

    float Normalize(float value, float min, float max) {
        // The span max - min is twice the matching AngleLimit.
        return (value - min) / (max - min);
    }

    public void ReCalibrate() {
        startDir.x = Input.acceleration.x;
        startDir.y = Input.acceleration.y;

        // A raw reading longer than unit length, as during a shake, is scaled back to length 1 so
        // the neutral point stays in the normal gravity range.
        if (startDir.sqrMagnitude > 1){
            startDir.Normalize();
        }

        limitY = startDir.y + AngleLimitY;
        limitYMin = startDir.y - AngleLimitY;
        limitX = startDir.x + AngleLimitX;
        limitXMin = startDir.x - AngleLimitX;
    }
}

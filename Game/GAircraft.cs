using UnityEngine;

/// <summary>
/// A plain flight model: the drives' rpm pushes the aircraft along its forward axis, brakes and
/// drag slow it, the stick rolls and pitches it. A hard collision, or a move the model did not make,
/// crashes it.
/// </summary>
public partial class GAircraft : MonoBehaviour
{
    [System.Serializable]
    public class SurfaceDrive
    {
        public float drive_shaft;
        public float drive_rpm;
        public float throttleRpmConversionRatio = 2000;
    }

    public SurfaceDrive[] surfacedrives = { new SurfaceDrive() };
    public SurfaceDrive[] labeled_surfacedrives = new SurfaceDrive[0];

    int surfacedrives_count, labeled_surfacedrives_count;

    /// <summary>
    /// One drive of ratio 2000 at full throttle adds 60 units/s each second, which drag 0.5 balances
    /// at 120 units/s.
    /// </summary>
    public float ThrustPerRpm = 0.03f;
    public float Drag = 0.5f;
    public float BrakeForce = 20;
    public float RollRate = 90;
    public float PitchRate = 45;
    public float CrashSpeed = 25;
    public float NitroMultiplier = 2;
    /// <summary>
    /// How far a step may end from where the model sent it, for collision push-out.
    /// </summary>
    public float JumpTolerance = 5;

    public float speed;
    public bool isCrashed;

    public float inputThrottle_output;
    public float inputBrakes_output;
    public float inputAilerons_output = 0.5f;
    public float inputElevator_output = 0.5f;

    public int kThrottle_ntr;
    public float kThrottle_ntr_multiplier = 1;
    public float kThrottle_ntr_time = 1;
    public float inputThrottleNitroCount;
    public float inputThrottleNitroTime = 1;

    Rigidbody body;
    Vector3 expectedPosition;
    bool checkSimulation;

    void Start()
    {
        body = GetComponent<Rigidbody>();
        surfacedrives_count = surfacedrives.Length;
        labeled_surfacedrives_count = labeled_surfacedrives.Length;
        expectedPosition = transform.position;
        checkSimulation = true;
    }

    void FixedUpdate()
    {
        if (checkSimulation && (transform.position - expectedPosition).magnitude > JumpTolerance)
        {
            isCrashed = true;
        }
        checkSimulation = true;

        float dt = Time.fixedDeltaTime;
        speed = body.velocity.magnitude;

        if (isCrashed)
        {
            speed = 0;
        }
        else
        {
            UpdateNitro(dt);
            float thrust = Drive(surfacedrives, surfacedrives_count) + Drive(labeled_surfacedrives, labeled_surfacedrives_count);
            // Brakes come as -100 when held.
            speed += (thrust * kThrottle_ntr_multiplier + inputBrakes_output / 100 * BrakeForce - Drag * speed) * dt;
            speed = Mathf.Max(0, speed);

            // 0.5 is neutral; above it the stick rolls right and pitches up.
            transform.Rotate(new Vector3((0.5f - inputElevator_output) * 2 * PitchRate, 0, (0.5f - inputAilerons_output) * 2 * RollRate) * dt);
        }

        body.velocity = transform.forward * speed;
        expectedPosition = transform.position + body.velocity * dt;
    }

    /// <summary>
    /// Sets each drive's rpm from the throttle and returns their thrust.
    /// </summary>
    float Drive(SurfaceDrive[] drives, int count)
    {
        float thrust = 0;
        for (int i = 0; i < count; i++)
        {
            drives[i].drive_rpm = inputThrottle_output * drives[i].throttleRpmConversionRatio;
            thrust += drives[i].drive_rpm * ThrustPerRpm;
        }
        return thrust;
    }

    /// <summary>
    /// While the switch is on and units are left, thrust is multiplied and one unit burns every
    /// inputThrottleNitroTime seconds.
    /// </summary>
    void UpdateNitro(float dt)
    {
        if (kThrottle_ntr != 1 || inputThrottleNitroCount <= 0)
        {
            kThrottle_ntr_multiplier = 1;
            return;
        }

        kThrottle_ntr_multiplier = NitroMultiplier;
        kThrottle_ntr_time -= dt;
        if (kThrottle_ntr_time <= 0)
        {
            kThrottle_ntr_time += inputThrottleNitroTime;
            inputThrottleNitroCount = Mathf.Max(0, inputThrottleNitroCount - 1);
        }
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.relativeVelocity.magnitude > CrashSpeed)
        {
            isCrashed = true;
        }
    }

    public void placeAt(GameObject target, bool stop, float throttle)
    {
        transform.position = target.transform.position;
        transform.rotation = target.transform.rotation;
        if (stop)
        {
            speed = 0;
            body.velocity = Vector3.zero;
        }
        isCrashed = false;
        inputThrottle_output = throttle;
        SetDrives(throttle);
        ignore_check_simulation_broken();
    }

    /// <summary>
    /// Skips the next jump check, for scripts that move or turn the aircraft themselves.
    /// </summary>
    public void ignore_check_simulation_broken()
    {
        checkSimulation = false;
    }
}

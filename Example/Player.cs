// The player's hands for the example and the tests: points the aircraft, works the cockpit throttle
// and brake, and lets the frames run. Turning is the player's; moving is the flight model's (a jump
// in position would count as a crash).
using System;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Called after every frame the player lets run (the example prints what changed).
    /// </summary>
    public static Action OnFrame;

    /// <summary>
    /// The live aircraft: the one tagged "Player" (a hangar swap replaces it).
    /// </summary>
    public static GAircraft Aircraft
    {
        get
        {
            GameObject g = GameObject.FindWithTag("Player");
            return g != null ? g.GetComponent<GAircraft>() : null;
        }
    }

    public static void Frame()
    {
        Host.Frame();
        if (OnFrame != null)
        {
            OnFrame();
        }
    }

    /// <summary>
    /// Runs frames until done() holds, at most maxSeconds of real (unscaled) time; false on time out.
    /// </summary>
    public static bool WaitUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds; t += 0.02f)
        {
            if (done())
            {
                return true;
            }
            Frame();
        }
        return done();
    }

    public static void Wait(float seconds)
    {
        WaitUntil(() => false, seconds);
    }

    /// <summary>
    /// Throttle up and keep the nose on target until arrived() holds (by default: within 10 units).
    /// </summary>
    public static bool FlyTo(Vector3 target, Func<bool> arrived = null, float maxSeconds = 120, float throttle = 1)
    {
        if (arrived == null)
        {
            arrived = () => Vector3.Distance(Aircraft.transform.position, target) < 10;
        }
        Scene.Current.Cockpit.Brake = false;
        Scene.Current.Cockpit.EnginePower = throttle;
        return WaitUntil(() =>
        {
            if (arrived())
            {
                return true;
            }
            Aim(target);
            return false;
        }, maxSeconds);
    }

    /// <summary>
    /// Flies through a beacon: until the mission hides it.
    /// </summary>
    public static bool FlyThrough(Checkpoint cp, float maxSeconds = 120)
    {
        return FlyTo(cp.transform.position, () => !cp.gameObject.activeInHierarchy, maxSeconds);
    }

    /// <summary>
    /// Lands on the ground at spot: a low approach, slowing down on the way (about 10 units/s more
    /// for every 25 units still to go), then brakes held until the speed is under 10.
    /// </summary>
    public static bool Land(Vector3 spot, float maxSeconds = 120)
    {
        ATKCockpitInputTranslator cockpit = Scene.Current.Cockpit;
        Vector3 from = Aircraft.transform.position;
        Vector3 along = new Vector3(spot.x - from.x, 0, spot.z - from.z).normalized;
        FlyTo(spot - along * 250 + Vector3.up * 15, () => Flat(spot) < 260, maxSeconds);
        WaitUntil(() =>
        {
            if (Flat(spot) < 10)
            {
                return true;
            }
            Aim(spot + Vector3.up * 4);
            float wanted = 10 + 0.4f * Flat(spot);
            cockpit.Brake = Aircraft.speed > wanted + 5;
            cockpit.EnginePower = Aircraft.speed < wanted ? 0.5f : 0;
            return false;
        }, maxSeconds);
        cockpit.EnginePower = 0;
        cockpit.Brake = true;
        return WaitUntil(() =>
        {
            Level();
            return Aircraft.speed < 10;
        }, maxSeconds);
    }

    /// <summary>
    /// Turns the nose toward target.
    /// </summary>
    public static void Aim(Vector3 target)
    {
        Transform t = Aircraft.transform;
        if ((target - t.position).sqrMagnitude > 0.01f)
        {
            t.rotation = Quaternion.LookRotation(target - t.position);
        }
    }

    /// <summary>
    /// Keeps the heading and brings the nose to the horizon.
    /// </summary>
    public static void Level()
    {
        Transform t = Aircraft.transform;
        Vector3 ahead = new Vector3(t.forward.x, 0, t.forward.z);
        if (ahead.sqrMagnitude > 0.0001f)
        {
            t.rotation = Quaternion.LookRotation(ahead);
        }
    }

    /// <summary>
    /// Ground distance from the aircraft to spot.
    /// </summary>
    static float Flat(Vector3 spot)
    {
        Vector3 p = Aircraft.transform.position;
        return new Vector2(p.x - spot.x, p.z - spot.z).magnitude;
    }
}

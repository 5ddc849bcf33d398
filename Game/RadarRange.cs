using UnityEngine;
using DG.Tweening;
using com.ootii.Messages;

/// <summary>
/// Grows a sphere trigger from the player's position on each sweep, so nearby objects are picked up
/// in order of distance.
/// </summary>
public class RadarRange : MonoBehaviour {
    private Transform player;
    private Rigidbody r;
    private SphereCollider s;
    public float SizeTo = 1600;
    private Tween sweep;

    // Use this for initialization
    void Start() {
        MessageDispatcher.AddListener("vehicle_set", OnVehicleChange);
        MessageDispatcher.AddListener("radar_sweep", OnSweep);
        OnVehicleChange(null);
        r = GetComponent<Rigidbody>();
        s = GetComponent<SphereCollider>();

        
        // Runs one sweep at startup, without waiting for the first message.
        OnSweep(null);
    }

    void OnDestroy() {
        MessageDispatcher.RemoveListener("vehicle_set", OnVehicleChange);
        MessageDispatcher.RemoveListener("radar_sweep", OnSweep);
    }

    void OnSweep(IMessage rMessage) {
        // An earlier sweep still running is killed and the radius reset, so every sweep starts at
        // the player.
        if (sweep != null) sweep.Kill();
        s.radius = 0;
        sweep = DOTween.To(() => {
            return s.radius;
        }, (float x)=> {
            s.radius = x;
        }, SizeTo, 1);
    }

    void OnVehicleChange(IMessage rMessage) {
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if (go != null) {
            player = go.transform;
        }
    }

    // Update is called once per frame
    void Update() {
        if (player == null) {
            return;
        }
        // MovePosition keeps the collider on the current player every frame; player must be
        // re-found after a vehicle swap.
        r.MovePosition(player.position);
    }
}

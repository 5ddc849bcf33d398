/*
 * Blows a flag's cloth along the scene's wind zone and turns the flag each frame using the wind's
 * and the player's local angles. The wind zone is found by the "Wind" tag once at Start. The
 * player transform is re-found at Start and on every "vehicle_set" message.
 */
using UnityEngine;

public class Windflag : MonoBehaviour {

	Transform wind;
	Transform player;
	WindZone zone;
	
	public Cloth cloth;
	
	// Use this for initialization
	void Start () {
		zone = GameObject.FindGameObjectWithTag("Wind").GetComponent<WindZone>();
		wind = zone.transform;
		
		com.ootii.Messages.MessageDispatcher.AddListener("vehicle_set", OnVehicleSet);
        OnVehicleSet(null);
	}

	void OnDestroy() {
		com.ootii.Messages.MessageDispatcher.RemoveListener("vehicle_set", OnVehicleSet);
	}
	
	void OnVehicleSet(com.ootii.Messages.IMessage rMessage) {
		GameObject objPlayer = GameObject.FindGameObjectWithTag("Player");
		if (objPlayer != null) {
			player = objPlayer.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (player == null) return;

		// The acceleration is the zone's main strength times its forward direction, so a windMain
		// of 2 pushes the cloth 2 units along the wind.
		cloth.externalAcceleration = zone.windMain * wind.forward;
		
		// The yaw adds the wind and player yaw and subtracts 90 degrees; wind 30 and player 100
		// give 40. Pitch stays 0.
		transform.localEulerAngles = new Vector3(
			0,
			wind.localEulerAngles.y + player.localEulerAngles.y - 90,
			wind.localEulerAngles.z + player.localEulerAngles.z
			);
	}
}

/*
 * Each frame raycasts down from one unit above; Altitude keeps the last hit distance.
 */
using UnityEngine;

public class AltitudeCalculator : MonoBehaviour {
	public float Altitude = 0;
	void Update () {
		var ray = new Ray(transform.position + new Vector3(0, 1, 0),-Vector3.up);
		RaycastHit desc;

		if (Physics.Raycast(ray, out desc))
		{
			Altitude = desc.distance;
		}
	}
}

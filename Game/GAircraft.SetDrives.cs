/*
 * Resets the nitro throttle multiplier and timer, then sets zero shaft values and an RPM of
 * throttle times each drive's own ratio across both drive arrays.
 */
using UnityEngine;

public partial class GAircraft : MonoBehaviour {

	private void SetDrives(float engine_throttle)
	{
		kThrottle_ntr_multiplier = 1f;
		
		kThrottle_ntr_time = inputThrottleNitroTime;

		
		for(int i = 0; i < surfacedrives_count; i++)
		{
			surfacedrives[i].drive_shaft = 0f;
			// For example, throttle 0.5 with ratio 2000 gives 1000 RPM.
			surfacedrives[i].drive_rpm = engine_throttle * surfacedrives[i].throttleRpmConversionRatio;
		}
		
		for(int i = 0; i < labeled_surfacedrives_count; i++)
		{
			labeled_surfacedrives[i].drive_shaft = 0f;
			labeled_surfacedrives[i].drive_rpm = engine_throttle * labeled_surfacedrives[i].throttleRpmConversionRatio;
		}
	}
}

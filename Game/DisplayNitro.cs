/*
 * Mirrors the player aircraft's nitro count onto a row of child Images and writes whole-unit
 * changes back into the saved profile. Update watches inputThrottleNitroCount; when its ceiling
 * changes, it stores the new value and recolors the children. It also saves the profile and sends
 * "update_nitro", but only while the profile's nitro is nonzero.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DisplayNitro : MonoBehaviour {

	private float currentValue;
	
	public Color Full= Color.green, Low= Color.red;
	
	private GAircraft airplane;
	
	// Use this for initialization
	void Start () {
		MessageDispatcher.AddListener("vehicle_set", OnVehicleSet);
		OnVehicleSet(null);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("vehicle_set", OnVehicleSet);
	}
	
	void OnVehicleSet(IMessage rMessage) {
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if (go != null)
			airplane = go.GetComponent<GAircraft>();
	}
	
	private void ChangeDisplay()
	{
		for (int i=0; i < transform.childCount; i++) {
			
			// Children are graded from Low at index 0 toward Full; with 4 children, child 2 gets t
			// = 0.5.
			Color target = Color.Lerp(Low, Full, (float) i / transform.childCount);
			
			// Child i is lit only when i+1 <= floor(value), so with 2.7 nitro children 0 and 1 are
			// colored and the rest gray.
			transform.GetChild(i).GetComponent<Image>().color = ((i+1) > Mathf.Floor(currentValue)) ? Color.gray : target;
		}
	}
	
	void Update()
	{
		if (airplane == null) return;

		// Comparing ceilings redraws only when a whole unit is crossed: a drop from 2.7 to 2.1
		// does nothing, while 2.1 to 1.9 redraws.
		if (Mathf.Ceil(currentValue) != Mathf.Ceil(airplane.inputThrottleNitroCount))
		{
			currentValue= airplane.inputThrottleNitroCount;

			// Once the profile's nitro is 0, it is no longer updated or saved here.
			if (GameHandler.Profile.Nitro != 0)
			{
				GameHandler.Profile.Nitro= (int) Mathf.Ceil(currentValue);
				Data.SaveProgress(GameHandler.Profile);
				MessageDispatcher.SendMessage("update_nitro");
			}

			ChangeDisplay();
		}
	}
}

/*
 * Fills an Image in proportion to the player's altitude and tints it from red to green. The
 * player's AltitudeCalculator is re-found at Start and on each "vehicle_set" message.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DisplayAltitude : MonoBehaviour {
	
	public AltitudeCalculator AC;
	
	private Image img;
	
	// Use this for initialization
	void Start () {
		img = GetComponent<Image>();

		MessageDispatcher.AddListener("vehicle_set", OnVehicleSet);
        OnVehicleSet(null);
	}

	void OnDestroy() {
		MessageDispatcher.RemoveListener("vehicle_set", OnVehicleSet);
	}

	void OnVehicleSet(IMessage rMessage) {
		GameObject objPlayer = GameObject.FindGameObjectWithTag("Player");
		if (objPlayer != null) {
			AC = objPlayer.GetComponent<AltitudeCalculator>();
		}
	}
	
	void Update()
	{
		if (AC == null) return;
		
		// An altitude of 500 or more fills the image completely; 250 gives half fill and a color
		// halfway between red and green. Unity clamps fillAmount to 0..1, so the lerp sees that
		// range.
		img.fillAmount = AC.Altitude / 500;
		
		img.color = Color.Lerp(Color.red, Color.green, img.fillAmount);
	}
}

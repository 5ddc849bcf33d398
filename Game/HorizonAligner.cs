/*
 * Each frame sets this RectTransform's z rotation to the player aircraft's local z rotation, so
 * the horizon graphic rolls with it. The aircraft is the object tagged Player, found at Start and
 * again on each vehicle_set message.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class HorizonAligner : MonoBehaviour {
    public GameObject Aircraft;
	private RectTransform r;
	// Use this for initialization
	void Start () {
		r = GetComponent<RectTransform>();
		MessageDispatcher.AddListener("vehicle_set", OnVehicleSet);
	    OnVehicleSet(null);
	}

	void OnDestroy() {
		MessageDispatcher.RemoveListener("vehicle_set", OnVehicleSet);
	}

    void OnVehicleSet(com.ootii.Messages.IMessage rMessage) {
     var go = GameObject.FindGameObjectWithTag("Player");
     if (go != null)
     {
         Aircraft = go;
     }
    }
	// Update is called once per frame
	void Update () {
        if (Aircraft != null)
            r.localEulerAngles = new Vector3(0,0, Aircraft.transform.localEulerAngles.z);
	}
}

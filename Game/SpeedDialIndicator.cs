/*
 * Rotates a dial needle between the From and To angles in proportion to the player aircraft's
 * speed, with random jitter. The aircraft is looked up by the "Player" tag at Start and again on
 * each "vehicle_set" message.
 */
using UnityEngine;
using com.ootii.Messages;
using DG.Tweening;
public class SpeedDialIndicator : MonoBehaviour {

    public float From, To;
    public float Shake;

    public GAircraft Aircraft;
    RectTransform r;
	void Start () {
        r = GetComponent<RectTransform>();

        MessageDispatcher.AddListener("vehicle_set", OnVehicleSet);
        OnVehicleSet(null);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("vehicle_set", OnVehicleSet);
	}

    void OnVehicleSet(IMessage rMessage)
    {
        GameObject go = GameObject.FindGameObjectWithTag("Player");

        // If no Player-tagged object exists, the last aircraft found is kept.
        if(go != null)
        {
            Aircraft = go.GetComponent<GAircraft>();
        }
    }
	

	void Update ()
    {

        if(Aircraft == null)
        {
            return;
        }
        float f = Random.Range(-Shake, Shake);
        // The z angle is -From - (To + f - From) * speed / 100, so From 0, To 180, speed 50 and no
        // shake give -90.
        r.localEulerAngles = new Vector3(0,0, -From -(To + f - From) * (Aircraft.speed / 100));
	}


    void OnValidate()
    {
        r = GetComponent<RectTransform>();
        // In the editor the needle rests at the From angle.
        r.localEulerAngles = new Vector3(0, 0, -From);
    }
}

/*
 * Each frame, copies the control stick delta into the Player-tagged aircraft's aileron and
 * elevator outputs, re-finding that aircraft at start and on every "vehicle_set" message.
 */
using UnityEngine;
using com.ootii.Messages;

/// <summary>
/// Turns the on-screen stick's delta into aileron and elevator input for the current aircraft.
/// </summary>
public class ATKTouchInputTranslator : MonoBehaviour
{
	public GAircraft Airplane;
	public TouchInput ControlStick;
   
	void Start()
	{
		MessageDispatcher.AddListener("vehicle_set", OnSetVehicle);
		// Called once with null so an aircraft already tagged Player is found before any message
		// arrives.
		OnSetVehicle(null);
    }

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("vehicle_set", OnSetVehicle);
	}

	private void OnSetVehicle(IMessage rMessage)
	{
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if (go != null)
			Airplane = go.GetComponent<GAircraft>();
	}


	void Update ()
	{		
		if(ControlStick && Airplane != null)
		{
			Airplane.inputAilerons_output = Normalize(ControlStick.delta.x);
			Airplane.inputElevator_output = Normalize(-ControlStick.delta.y);
		
		}
	}
	private float Normalize(float input)
	{
		// Linear map centred on 0.5: input 0 gives 0.5, 1 gives 1.0, -1 gives 0.0.
		float result = 0.5f;

		result += 0.5f * input;
		return result;
	}
	
}

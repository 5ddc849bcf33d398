/*
 * On a PauseEvent with isPaused set, disables the listed components and deactivates the listed
 * objects. On resume it re-enables all of them.
 */
using UnityEngine;
using com.ootii.Messages;

public class GenericPauseController : OnPauseTrigger {

	public MonoBehaviour [] Components;
	public GameObject [] GameObjs;

	protected override void OnPause(IMessage e)
	{
		bool isOn = (e as PauseEvent).isPaused;
		Debug.Log(isOn);
		if(isOn)
		{
			for(int i=0; i<Components.Length; i++)
			{
				Components[i].enabled=false;
			}
			
			for(int i=0; i<GameObjs.Length; i++)
			{
				GameObjs[i].SetActive(false);
			}
		}
		else
		{
			for(int i=0; i<Components.Length; i++)
			{
				Components[i].enabled=true;
			}
			
			for(int i=0; i<GameObjs.Length; i++)
			{
				GameObjs[i].SetActive(true);
			}
		}
	}

}

/*
 * Base for components that react to game_pause. Subclasses override OnPause, and a subclass that
 * overrides Start must call the base Start to keep the listener.
 */
using UnityEngine;
using com.ootii.Messages;

public abstract class OnPauseTrigger : MonoBehaviour {

	// Use this for initialization
	protected virtual void Start () 
	{
		MessageDispatcher.AddListener("game_pause", OnPause);
	}
	
	void OnDestroy () 
	{
		MessageDispatcher.RemoveListener("game_pause", OnPause);
	}

	protected virtual void OnPause(IMessage e)
	{
	}
}

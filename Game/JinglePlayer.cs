/*
 * Plays a sound effect from the SoundManager on the same GameObject for several game messages:
 * pickups, purchases, lack of cash, mission completion, rings, beacons and packages. Listeners are
 * added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class JinglePlayer : MonoBehaviour
{
	private SoundManager sm;
	
	void Start ()
	{
		// The SoundManager is looked up once here, and every handler depends on it being on this
		// same GameObject.
		sm = GetComponent<SoundManager>();
		
		com.ootii.Messages.MessageDispatcher.AddListener("on_beacon", OnBeacon);
		com.ootii.Messages.MessageDispatcher.AddListener("on_ring", OnRing);
		// Packages reuse OnBeacon, so they play the same BeaconEnter clip.
		com.ootii.Messages.MessageDispatcher.AddListener("on_package", OnBeacon);
		com.ootii.Messages.MessageDispatcher.AddListener("mission_complete", OnComplete);
		com.ootii.Messages.MessageDispatcher.AddListener("no_cash", OnNoCash);
		com.ootii.Messages.MessageDispatcher.AddListener("purchase", OnPurchase);
		com.ootii.Messages.MessageDispatcher.AddListener("pick_up", OnCollectable);
	}
	
	private void OnDisable()
	{
	}
	
	private void OnDestroy()
	{
		// Every message registered in Start is removed here, including both messages that route to
		// OnBeacon.
		com.ootii.Messages.MessageDispatcher.RemoveListener("pick_up", OnCollectable);
		com.ootii.Messages.MessageDispatcher.RemoveListener("on_beacon", OnBeacon);
		com.ootii.Messages.MessageDispatcher.RemoveListener("on_ring", OnRing);
		com.ootii.Messages.MessageDispatcher.RemoveListener("on_package", OnBeacon);
		com.ootii.Messages.MessageDispatcher.RemoveListener("mission_complete", OnComplete);
		com.ootii.Messages.MessageDispatcher.RemoveListener("no_cash", OnNoCash);
		com.ootii.Messages.MessageDispatcher.RemoveListener("purchase", OnPurchase);
	}
	
	void OnCollectable(com.ootii.Messages.IMessage rMessage)
	{
		sm.PlaySound(sm.PickUp);
	}
	
	void OnPurchase(com.ootii.Messages.IMessage rMessage)
	{
		sm.PlaySound(sm.Purchase);
	}
	
	void OnNoCash(com.ootii.Messages.IMessage rMessage)
	{
		sm.PlaySound(sm.NoCash);
	}
	
	void OnComplete(com.ootii.Messages.IMessage rMessage)
	{
		sm.PlaySound(sm.MissionSuccess);
	}
	
	void OnRing(com.ootii.Messages.IMessage rMessage)
	{
		sm.PlaySound(sm.RingEnter);
	}
	
	void OnBeacon(com.ootii.Messages.IMessage rMessage)
	{
		sm.PlaySound(sm.BeaconEnter);
	}
}

/// <summary>
/// A message subclass with no members of its own; nothing in this file sends or reads it.
/// </summary>
public class JingleEventMessage : com.ootii.Messages.Message
{
}

/*
 * While the player aircraft is inside this checkpoint's trigger, sends check_point_success_action
 * with the ObjectiveID once its speed drops below 13.
 */
using UnityEngine;
using com.ootii.Messages;

/// <summary>
///  supports the grounded delivery mission.
/// </summary>
public class GroundedCheckPointChecker : MonoBehaviour {

	private bool CheckGrounded;
	private GAircraft player;

	void OnTriggerEnter(Collider c)
	{
		if(c.tag.Equals("Player"))
		{
			CheckGrounded=true;
			player = c.GetComponent<GAircraft>(); // player will be destory when crashing/landing
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if(c.tag.Equals("Player"))
		{
			CheckGrounded=false;
		}
	}
	
	void Update()
	{
		if(CheckGrounded && player!=null && player.speed < 13)
		{
			MessageDispatcher.SendMessage(new ObjectiveMessageEvent()
			                              {
				ID = GetComponent<ObjectiveID>().ID,
				Type = "check_point_success_action"
			});

			// Cleared so that one stop sends a single message. Entering the trigger again re-arms
			// it.
			CheckGrounded=false;
		}
	}
}

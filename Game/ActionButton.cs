/*
 * Shows or hides this button on show_action_button and hide_action_button messages, keeping the
 * CheckPointMessageEvent that last showed it. OnSuccess sends a check-point success message for
 * that checkpoint's ObjectiveID, then hides the button.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;

public class ActionButton : MonoBehaviour {
    private CheckPointMessageEvent msg;
	// Use this for initialization
	void Start () {
        MessageDispatcher.AddListener("show_action_button", OnShowAction);
        MessageDispatcher.AddListener("hide_action_button", OnHideAction);
        // Listeners stay registered while the object is inactive, so a later show message can
        // still reactivate it.
        gameObject.SetActive(false);
    }

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("show_action_button", OnShowAction);
		MessageDispatcher.RemoveListener("hide_action_button", OnHideAction);
	}

    private void OnHideAction(IMessage rMessage)
    {
        gameObject.SetActive(false);
    }

    void OnShowAction(IMessage rMessage)
    {
        msg = rMessage as CheckPointMessageEvent;
        gameObject.SetActive(true);
    }

    public void OnSuccess() {        
        MessageDispatcher.SendMessage(new ObjectiveMessageEvent
        {
            ID = msg.ChkPoint.GetComponent<ObjectiveID>().ID,
            Type = MissionEvents.CHECK_POINT_SUCCESS_ACTION,
            Sender = this
        }
        );
        OnHideAction(null);
    }
}

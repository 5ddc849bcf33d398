/*
 * Fills the invite panel's icon, reward, color and time from the mission in a MISSION_INVITE
 * message, and hides the panel on MISSION_INVITE_HIDE. The button hides the panel and accepts the
 * invited mission. The panel hides itself in Start once it has subscribed.
 */
using System;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class MissionInvitePanel : MonoBehaviour {


    public Text Reward;
    public Text Time;
    public Image Icon;
    public Image BG;

    Button AcceptButton;

	// Use this for initialization
	void Start () {
	    MessageDispatcher.AddListener(MissionEvents.MISSION_INVITE, OnInvite);
	    MessageDispatcher.AddListener(MissionEvents.MISSION_INVITE_HIDE, OnHideInvite);
        AcceptButton = GetComponent<Button>();

	    gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener(MissionEvents.MISSION_INVITE, OnInvite);
		MessageDispatcher.RemoveListener(MissionEvents.MISSION_INVITE_HIDE, OnHideInvite);
	}

    void OnHideInvite(IMessage rMessage)
    {
        gameObject.SetActive(false);
    }

	void OnInvite(IMessage rMessage)
	{
	    MissionMessageEvent msg = rMessage as MissionMessageEvent;
        Icon.sprite = PrefabManager.Instance.GetIcon((int)msg.MissionData.Type);
        Reward.text = msg.MissionData.Reward.ToString();
	    BG.color = PrefabManager.Instance.GetColor((int) msg.MissionData.Type);
	    gameObject.SetActive(true);
        // The time label is shown only for timed missions.
        Time.gameObject.SetActive(msg.MissionData.Timer);
	    Time.text = msg.MissionData.Time.ToString();
        msg.Type = MissionEvents.START;

        // Clearing the old listeners first keeps the button bound to the latest invited mission
        // only.
        AcceptButton.onClick.RemoveAllListeners();
	    AcceptButton.onClick.AddListener(() =>
	    {
	        gameObject.SetActive(false);
	        msg.MissionData.AcceptMission();
	    });
	}

	// Update is called once per frame
	void Update () {
	
	}
}

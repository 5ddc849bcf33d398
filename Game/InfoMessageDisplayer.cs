/*
 * Shows each "on_info_message" as colored text that slides in from the left, waits, slides out to
 * the right, and then sends "next_message"; an optional speaker icon pulses meanwhile. Completion
 * chains the steps: the slide-in calls OnOut, which holds and slides out, and the slide-out calls
 * OnDone.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class InfoMessageDisplayer : MonoBehaviour {

	public Text UIText;
	
	public GameObject SpeakerIcon;
	
	private Tween t, t2;
	
	[Header("In seconds")]
	public float InOutSpeed = 2f;
	
	public float WaitDuration = 1f;

	// Use this for initialization
	void Start () {
		com.ootii.Messages.MessageDispatcher.AddListener("on_info_message", OnMessage);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("on_info_message", OnMessage);
	}
	
	void OnMessage(com.ootii.Messages.IMessage rMessage)
	{
		if (t != null)
		{
			// Kill(false) stops a tween without completing it, so an interrupted message never
			// reaches OnDone or sends "next_message".
			t.Kill(false);	
		}
		
		if (t2 != null)
		{
			t2.Kill(false);
		}
		
		InfoMessage info = (rMessage as InfoMessageEvent).Info;
		
		// The color is formatted as eight hex digits, which the rich-text tag reads as RRGGBBAA.
		UIText.text= "<color=#"+ (info.Color.ToString("X8")) +">"+ info.Info +"</color>";
		
		UIText.transform.localPosition= new Vector3(-400, 0);
		t= UIText.transform.DOLocalMove(new Vector3(0, 0), InOutSpeed).SetEase(Ease.Linear).OnComplete(OnOut);

		if (SpeakerIcon != null)
		{
			// The pulse size is chosen at random between 1x and 3x for each message.
			float random= Random.value * 2 + 1;
			
			int loop= info.Info.Length;
			// Yoyo legs are kept even so the icon ends at its starting scale; a 5-character
			// message gives 6 legs of 0.1 s.
			if ((loop % 2) != 0)
			{
				loop++;
			}
			
			t2= SpeakerIcon.transform.DOScale(new Vector3(random, random), 0.1f).SetLoops(loop, LoopType.Yoyo).SetDelay(0.2f);
		}
	}
	
	void OnOut()
	{
		// SetDelay holds the text centered for WaitDuration before it leaves. The later OnComplete
		// sets the callback, so OnDone is what runs at the end.
		t= UIText.transform.DOLocalMove(new Vector3(400, 0, 0), InOutSpeed).SetEase(Ease.Linear).OnComplete(OnOut).SetDelay(WaitDuration).OnComplete(OnDone);
	}

	void OnDone()
	{
		MessageDispatcher.SendMessage("next_message");
	}
}

/*
 * Shows a "Count/Total" pickup counter that slides out to MoveTo when a pickup from its group
 * arrives, holds for two seconds, then slides back. OnPickUp filters messages by PickUpGroupID,
 * and the slide-out's completion calls OnOut to schedule the return. While isDisplaying is set,
 * another pickup calls OnOut directly and so restarts the hold.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PickUpDisplayer : MonoBehaviour {

	public string PickUpGroupID = string.Empty;

	public Text DisplayText;
	
	[Header("Tween Options")]
	public Vector3 MoveTo;

	public bool Relative;

	private Vector3 origin;

	private bool firstRun = true;
	
	// Use this for initialization
	void Start () {
		origin = transform.localPosition;
		
		com.ootii.Messages.MessageDispatcher.AddListener("pick_up", OnPickUp);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("pick_up", OnPickUp);
	}

	private int Total, Count;
	
	private bool isDisplaying;

	private Tween tween;
	
	void OnPickUp(IMessage rMessage)
	{
		// Message is used without a null check, so every "pick_up" sender must send a
		// PickUpMessageEvent.
		PickUpMessageEvent message = rMessage as PickUpMessageEvent;

		if (message.GroupID == PickUpGroupID)
		{
			Total= message.Total;
			Count= message.Current;

			// The first matching message only sets the text, so the starting count appears without
			// a slide.
			if (firstRun)
			{
				ChangeDisplay();
				firstRun = false;
				return;
			}

			if (!isDisplaying)
			{
				// Kill stops a running return without completing it, so the slide-out begins from
				// wherever the counter currently is.
				if (tween != null && tween.IsPlaying()) tween.Kill();
				// With Relative set, the target is an offset from the resting position; otherwise
				// MoveTo is an absolute local position.
				tween= transform.DOLocalMove(Relative ? origin + MoveTo : MoveTo, 0.2f).OnComplete(OnOut);
			}
			else
			{
				OnOut();
			}
		} 
	}
	
	void OnOut()
	{
		// In place until the return starts, so a pickup meanwhile refreshes the hold.
		isDisplaying = true;
		if (tween != null && tween.IsPlaying()) tween.Kill();
		// The return waits 2 s, and OnOutStart clears isDisplaying only when the move actually
		// begins.
		tween= transform.DOLocalMove(origin, 1f).SetDelay(2f).OnStart(OnOutStart);
		
		ChangeDisplay();
	}
	
	void ChangeDisplay()
	{
		DisplayText.text= Count + "/" + Total;
	}

	void OnOutStart()
	{
		isDisplaying = false;
	}
}

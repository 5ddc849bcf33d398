using UnityEngine;
using UnityEngine.UI;
using com.ootii.Messages;
using DG.Tweening;
public class TimerDisplayer : MonoBehaviour {

	Text t;
    Timer timer;
    Color c;
    Tween fade;
	void Start () {

        t = GetComponent<Text>();
        timer = GetComponent<Timer>();

        // A static event, so it is not tied to this timer instance; OnDestroy takes the handlers off again.
        Timer.OnZero += Timer_OnZero;

        MessageDispatcher.AddListener("time_event_start", OnStart);
        MessageDispatcher.AddListener("time_event_stop", OnStop);

        gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        Timer.OnZero -= Timer_OnZero;
        MessageDispatcher.RemoveListener("time_event_start", OnStart);
        MessageDispatcher.RemoveListener("time_event_stop", OnStop);
    }

    void OnStop(IMessage rMessage)
    {
        timer.Pause();
        // Waits 2 seconds, fades out over 0.2 seconds, then Hide restores the colour.
        fade = t.DOFade(0, .2f).OnComplete(Hide).SetDelay(2);
    }

    void Hide()
    {
        gameObject.SetActive(false);
        t.color = c;
    }

    void OnStart(IMessage rMessage)
    {
        // Only TimerMessageEvent carries Time; any other payload leaves m null.
        TimerMessageEvent m = rMessage as TimerMessageEvent;
        // A mission taken again before the last stop's fade ends: the fade ends now, so it cannot
        // hide this countdown.
        if (fade != null) fade.Kill(true);
        // Kept so Hide can undo the red set at zero.
        c = t.color;
        timer.Time = m.Time;
        // OnStop paused the timer, so each timed mission runs it again.
        timer.Run();
        gameObject.SetActive(true);
    }

    void Timer_OnZero()
    {
        t.color = Color.red;
        MessageDispatcher.SendMessage("time_event_zero");
    }


	
	// Update is called once per frame
	void Update () {

        t.text = timer.GetTimeStamp();
	}
}

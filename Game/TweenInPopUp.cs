/*
 * Slides an object to a target when the ListenTo message arrives, invokes OnIn on arrival, then
 * slides it back after OutDelay. Start records the resting position and builds the target, either
 * as an offset from it or as an absolute point, in local or world space depending on Local. The
 * stored tween and GoingIn keep repeated messages from restarting the in slide.
 */
using UnityEngine;
using DG.Tweening;
using com.ootii.Messages;
using UnityEngine.Events;
public class TweenInPopUp : MonoBehaviour {

    public bool Local = true;
    public Vector3 MoveTo;
    public bool Relative;

    public float Duration = 1;
    public float OutDelay = 2;
    public string ListenTo = "update_cash";
    /// <summary>
    /// Both are taken once in Start, so later moves of the object do not change where it returns.
    /// </summary>
    Vector3 origin, target;
    Tween t;

    bool GoingIn = false;
    public UnityEvent OnIn;
    void Start()
    {
        if(Local)
        {
            origin = transform.localPosition;
        }
        else
        {
            origin = transform.position;
        }

        if(Relative)
        {
            target = origin + MoveTo;
        }
        else
        {
            target = MoveTo;
        }

        MessageDispatcher.AddListener(ListenTo, OnPopIn);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener(ListenTo, OnPopIn);
    }

    void OnPopIn(IMessage rMessage)
    {
        // While the in slide plays, repeated messages are ignored, and GoingIn turns false only
        // when the out tween starts.
        if(t != null && t.IsPlaying() && GoingIn)
        {
            return;
        }
        // The out delay or out slide still running is stopped, so only one tween moves the pop-up.
        if (t != null) t.Kill();
        
        if (Local)
        {
            t = transform.DOLocalMove(target,Duration).OnComplete(OnComplete);
        }
        else
        {
            t = transform.DOMove(target, Duration).OnComplete(OnComplete);
        }

        GoingIn = true;
    }
    void OnComplete()
    {
        // OnIn fires on arrival, before the return slide is queued.
        OnIn.Invoke();
        if (Local)
        {
            // The return waits OutDelay seconds, and OnOut runs when the slide back actually
            // begins.
            t = transform.DOLocalMove(origin,Duration).SetDelay(OutDelay).OnStart(OnOut);
        }
        else
        {
            t = transform.DOMove(origin, Duration).SetDelay(OutDelay).OnStart(OnOut);
        }
    }
    void OnOut()
    {
        GoingIn = false;
    }
}

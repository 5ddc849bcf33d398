/*
 * Shows a stamp banner for a crash, a failure or a mission success. Each handler sets the text,
 * the colour and whether the reward row is shown, then calls DOTweenIn. DOTweenIn fades and scales
 * the banner in over 0.2 s. When the scale ends, TweenOut waits 2 s, then fades out and moves up
 * 100 units, and the object turns off at the end of the fade.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using com.ootii.Messages;

public class StampMessage : MonoBehaviour {
    public Text Message;
    public Text Reward;
    public GameObject RewardContainer;

    void Start() {
        // Start still runs to its end after the object turns itself off, so the listeners are
        // registered and the handlers can reactivate it.
        gameObject.SetActive(false);
        MessageDispatcher.AddListener("failed_mission", OnFailed);
        MessageDispatcher.AddListener("mission_complete", OnComplete);
        MessageDispatcher.AddListener("aircraft_crash", OnCrashed);
    }

    void OnDestroy() {
        MessageDispatcher.RemoveListener("failed_mission", OnFailed);
        MessageDispatcher.RemoveListener("mission_complete", OnComplete);
        MessageDispatcher.RemoveListener("aircraft_crash", OnCrashed);
    }
    
    void OnCrashed(IMessage rMessage) {
        RewardContainer.SetActive(false);
        Message.text = "Crashed!";
        Message.color = Color.red;
        DOTweenIn();
    }

    void OnComplete(IMessage rMessage) {
        RewardContainer.SetActive(true);
        Message.color = Color.green;
        Message.text = "Success";
        // The reward value is read from GameHandler when the message arrives.
        Reward.text = "+" + GameHandler.CurrentMissionReward;
        DOTweenIn();
    }

    void DOTweenIn() {
        gameObject.SetActive(true);
        var cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.DOFade(1, 0.2f);
        // Starting at 1.2 and easing to 1 with OutBack gives the stamp its overshoot.
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        transform.DOScale(1, 0.2f).OnComplete(TweenOut).SetEase(Ease.OutBack);
        // Moves the banner back to the origin, undoing the 100-unit upward move left by the
        // previous TweenOut.
        transform.DOLocalMove(Vector3.zero, 0.2f, false);
    }

    void TweenOut() {
        var cg = GetComponent<CanvasGroup>();
        cg.DOFade(0,0.2f).SetDelay(2).OnComplete(() => gameObject.SetActive(false));
        transform.DOLocalMove(transform.localPosition + new Vector3(0, 100, 0), 0.2f,false).SetDelay(2);
    }

    void OnFailed(IMessage rMessage) {
        RewardContainer.SetActive(false);
        Message.text = "Failed";
        Message.color = Color.red;
        DOTweenIn();
    }
}

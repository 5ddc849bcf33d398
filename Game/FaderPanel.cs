using UnityEngine;
using DG.Tweening;

/// <summary>
/// Full-screen panel on a CanvasGroup. FadeOut covers the screen, then runs and clears CallBacks;
/// FadeIn uncovers it.
/// </summary>
public class FaderPanel : MonoBehaviour
{
    public float Duration = 0.5f;
    public System.Action CallBacks;

    CanvasGroup group;

    static FaderPanel inst;

    public static FaderPanel Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
        group = GetComponent<CanvasGroup>();
    }

    public void FadeOut()
    {
        group.DOFade(1, Duration).OnComplete(RunCallBacks);
    }

    public void FadeIn()
    {
        FadeIn(0);
    }

    public void FadeIn(float delay)
    {
        group.DOFade(0, Duration).SetDelay(delay);
    }

    /// <summary>
    /// Cleared before the run, as a callback may add the next ones.
    /// </summary>
    void RunCallBacks()
    {
        System.Action callBacks = CallBacks;
        CallBacks = null;
        if (callBacks != null)
        {
            callBacks();
        }
    }
}

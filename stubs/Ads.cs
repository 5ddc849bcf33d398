// Stand-in for the mediated ad service (AdsHandler, AdType, AdmobAdAgent): no ad is ever served,
// so an ad that is loaded ends in handleFailed on a later frame.
using System;
using UnityEngine;

public enum AdType
{
    AdMob,
    UnityAds,
    InHouse,
    FaceBook,
    PageAd,
    None
}

public class AdsHandler : MonoBehaviour
{
    static AdsHandler inst;

    public static AdsHandler Instance
    {
        get
        {
            if (inst == null)
            {
                inst = new GameObject("AdsHandler").AddComponent<AdsHandler>();
            }
            return inst;
        }
    }

    public Action onContinue;
    public Action handleFailed;

    bool loading;
    int loadFrame;

    public AdType LoadAd()
    {
        loading = true;
        loadFrame = Time.frameCount;
        return AdType.UnityAds;
    }

    void Update()
    {
        if (!loading || Time.frameCount <= loadFrame)
        {
            return;
        }
        loading = false;
        Debug.Log("AdsHandler: no ad served");
        if (handleFailed != null)
        {
            handleFailed();
        }
    }
}

public static class AdmobAdAgent
{
    public static event Action OnDismissScreen;
    public static event Action OnDismissScreenInterstitial;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action<string> OnFailedToReceiveAdInterstitial;
}

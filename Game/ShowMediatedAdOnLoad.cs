/*
 * Shows a mediated ad and reports when it closes or fails. Show asks AdsHandler which network
 * served the ad and hooks this component to that network's dismiss and failure notifications:
 * static AdmobAdAgent events for AdMob, or AdsHandler's delegates for Unity Ads. A failure raises
 * OnFailCallBack and then takes the same path as a close. Show must run first, because the
 * handlers rely on the adType and error it sets.
 */
using UnityEngine;
public class ShowMediatedAdOnLoad : MonoBehaviour, IShowAd
{
    public event System.Action OnFailCallBack;
    public event System.Action OnCloseCallBack;

    private bool refFound = false;
    bool error = false;
    private bool isPreLoad;

    AdType adType;
    private bool firstRun = true;

    private void Awake()
    {
    }

    void Start()
    {
    }

    public void Show()
    {
        // Cleared so that a failure from an earlier Show does not suppress this show's close
        // callback.
        error = false;
        adType = AdsHandler.Instance.LoadAd();
        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreen += OnClose;
                AdmobAdAgent.OnDismissScreenInterstitial += OnClose;
                AdmobAdAgent.OnFailedToReceiveAd += OnError;
                AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnError;
                break;
            case AdType.UnityAds:
                // These are plain assignments, so they replace whatever handlers AdsHandler held
                // before.
                AdsHandler.Instance.onContinue = OnClose;
                AdsHandler.Instance.handleFailed = OnFail;
                break;
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
            case AdType.PageAd:
                break;
            case AdType.None:
                break;
            default:
                break;
        }
    }
    void OnFail()
    {
        OnError(string.Empty);
    }
    void OnError(string err = "")
    {
        // Set before OnClose, so a failed ad raises only OnFailCallBack and not OnCloseCallBack.
        error = true;
        OnFailCallBack.Invoke();
        OnClose();
    }

    void OnClose()
    {
        // Unsubscribing AdMob handlers stops them from stacking up, since each Show adds them
        // again.
        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreen -= OnClose;
                AdmobAdAgent.OnDismissScreenInterstitial -= OnClose;
                AdmobAdAgent.OnFailedToReceiveAd -= OnError;
                AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnError;
                break;
            case AdType.UnityAds:
                break;
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
            case AdType.PageAd:
                break;
            case AdType.None:
                break;
            default:
                break;
        }
        if (!error)
        {
            OnCloseCallBack.Invoke();
        }
    }

    public void Preload()
    {

    }
    private void OnReceive()
    {

    }
    public void ClearFailCallBack()
    {
        OnFailCallBack = null;
    }
    public void ClearCloseCallBack()
    {
        OnCloseCallBack = null;
    }
    /// <summary>
    /// Raises the close callback directly, skipping both the error check and the handler cleanup.
    /// </summary>
    public void InvokeClose()
    {
        OnCloseCallBack.Invoke();
    }
}

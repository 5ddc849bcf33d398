/// <summary>
/// Ad contract: show or preload, clearable fail and close events, direct close.
/// </summary>
public interface IShowAd
{
    event System.Action OnFailCallBack;
    event System.Action OnCloseCallBack;
    void Show();
    void Preload();
    void ClearFailCallBack();
    void ClearCloseCallBack();
    void InvokeClose();
}

/// <summary>
/// Callbacks for mission lifecycle and checkpoint events, plus update and cleanup; checkpoint ids
/// default to -1 when omitted.
/// </summary>
public interface IMissionHandler
{
    void OnStart();
    void OnFinish();
    void OnQuit();
    void OnFailed();
    void OnCheckPoint(int id = -1);
    void OnCheckpointOut(int id = -1);
    void OnCheckPointSuccess(int id = -1);
    void Update();
    void ClearUp();
    Mission Mission { get; set; }
}

using com.ootii.Messages;
using UnityEngine.Events;
using UnityEngine;

public class MessageListener : MonoBehaviour
{
    public string Message;
    public UnityEvent OnEvent;

    /// <summary>
    /// Forwards the named message to the inspector-set UnityEvent; the listener is never removed.
    /// </summary>
    void Start()
    {
        MessageDispatcher.AddListener(Message ,OnMessage);
    }

    void OnMessage(IMessage rMessage)
    {
        OnEvent.Invoke();
    }
}

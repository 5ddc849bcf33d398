using com.ootii.Messages;
using UnityEngine.Events;
using UnityEngine;

public class MessageListener : MonoBehaviour
{
    public string Message;
    public UnityEvent OnEvent;

    /// <summary>
    /// Forwards the named message to the inspector-set UnityEvent until this component is destroyed.
    /// </summary>
    void Start()
    {
        MessageDispatcher.AddListener(Message ,OnMessage);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Message, OnMessage);
    }

    void OnMessage(IMessage rMessage)
    {
        OnEvent.Invoke();
    }
}

// Stand-in for the ootii message dispatcher (com.ootii.Messages): string-typed messages delivered
// to the listeners of that type, at once or after a delay in seconds of scaled frame time.
using System;
using System.Collections.Generic;

namespace com.ootii.Messages
{
    public interface IMessage
    {
        string Type { get; set; }
        object Sender { get; set; }
        float Delay { get; set; }
    }

    public class Message : IMessage
    {
        public string Type { get; set; }
        public object Sender { get; set; }
        public float Delay { get; set; }
    }

    public delegate void MessageHandler(IMessage rMessage);

    public static class MessageDispatcher
    {
        class Pending
        {
            public IMessage Message;
            public float TimeLeft;
        }

        static Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();
        static List<Pending> pending = new List<Pending>();

        public static void AddListener(string rMessageType, MessageHandler rHandler)
        {
            List<MessageHandler> list;
            if (!listeners.TryGetValue(rMessageType, out list))
            {
                list = new List<MessageHandler>();
                listeners[rMessageType] = list;
            }
            list.Add(rHandler);
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler)
        {
            List<MessageHandler> list;
            if (listeners.TryGetValue(rMessageType, out list))
            {
                list.Remove(rHandler);
            }
        }

        public static void SendMessage(string rType, float rDelay = 0f)
        {
            SendMessage(new Message { Type = rType, Delay = rDelay });
        }

        public static void SendMessage(IMessage rMessage)
        {
            if (rMessage.Delay > 0f)
            {
                pending.Add(new Pending { Message = rMessage, TimeLeft = rMessage.Delay });
                return;
            }
            Deliver(rMessage);
        }

        static void Deliver(IMessage rMessage)
        {
            List<MessageHandler> list;
            if (rMessage.Type == null || !listeners.TryGetValue(rMessage.Type, out list))
            {
                return;
            }

            // A copy, because listeners add and remove themselves while the message goes round.
            foreach (MessageHandler handler in list.ToArray())
            {
                // The listener's component was destroyed (its scene is gone): drop it.
                UnityEngine.Object owner = handler.Target as UnityEngine.Object;
                if (!ReferenceEquals(owner, null) && owner == null)
                {
                    list.Remove(handler);
                    continue;
                }
                handler(rMessage);
            }
        }

        /// <summary>
        /// Called by the frame loop once a frame: delivers the delayed messages that are due.
        /// </summary>
        internal static void Tick()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (!pending.Contains(p))
                {
                    continue;
                }
                p.TimeLeft -= UnityEngine.Time.deltaTime;
                if (p.TimeLeft > 0f)
                {
                    continue;
                }
                pending.Remove(p);
                try
                {
                    Deliver(p.Message);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        /// <summary>
        /// Drops the pending messages and the listeners of destroyed objects; static listeners stay, as they
        /// would across a level load.
        /// </summary>
        internal static void ClearAll()
        {
            foreach (List<MessageHandler> list in listeners.Values)
            {
                list.RemoveAll(h => !ReferenceEquals(h.Target as UnityEngine.Object, null) && (UnityEngine.Object)h.Target == null);
            }
            pending.Clear();
        }
    }
}

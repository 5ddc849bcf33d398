/*
 * Keeps a static queue of on-screen info messages, highest Priority first. Each NextMessage call,
 * made directly or through a NEXT_MESSAGE or ADD_TO_QUEUE message, sends the front message as an
 * ON_INFO_MESSAGE event.
 */
using System;
using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;

public class InfoQueue
{
    private static List<InfoMessage> list; 

    /// <summary>
    /// Creates the list and subscribes the two listeners only once, on the first AddMessage.
    /// </summary>
    static void Init()
    {
        if (list == null)
        {
            list = new List<InfoMessage>();

            MessageDispatcher.AddListener(InfoMessageEvents.NEXT_MESSAGE, OnNext);
            MessageDispatcher.AddListener(InfoMessageEvents.ADD_TO_QUEUE, OnNext);
        }
    }

    public static void AddMessage(InfoMessage inf, bool Immediate = false)
    {
        Init();

        list.Add(inf);
        Sort();

        if (Immediate)
        {
            NextMessage();
        }
    }

    public static void AddMessage(string msg, uint color = 0xFF, uint priority=0, bool Immediate = false)
    {
        Init();
        InfoMessage inf = new InfoMessage();
        inf.Color = color;
        inf.Info = msg;
        inf.Priority = priority;

        list.Add(inf);
        Sort();

        if (Immediate)
        {
            NextMessage();
        }
    }

    static void Sort()
    {
        // The negated comparison sorts in descending order, so priorities 0, 100, 0 put the 100
        // first. List.Sort is not stable, so messages of equal priority may change order.
        list.Sort((inf1,inf2) => (-inf1.Priority.CompareTo(inf2.Priority)));
    }

    private static void OnNext(IMessage rMessage)
    {
        NextMessage();
    }

    public static void NextMessage()
    {
        // Before the first AddMessage the list is null, so there is nothing to show.
        if(list == null)
        {
            return;
        }

        if(list.Count > 0)
        {
            InfoMessageEvent infe = new InfoMessageEvent();
            infe.Info = list[0];
            list.RemoveAt(0);

            infe.Type = InfoMessageEvents.ON_INFO_MESSAGE;
            infe.Sender = null;
            infe.Delay = 0f;
            MessageDispatcher.SendMessage(infe);
        }
    }
}

public class InfoMessage
{
    public string Info;
    public int Repeat;
    public uint Priority;
    public uint Color = 0xFF;
}

public class InfoMessageEvents
{
    public const string ON_INFO_MESSAGE = "on_info_message";
    public const string NEXT_MESSAGE = "next_message";
    public const string ADD_TO_QUEUE = "add_to_queue";
}

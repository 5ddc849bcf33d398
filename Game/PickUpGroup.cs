/*
 * Tracks which child pickups were collected, saved under the DataBlock key. Start loads or creates
 * one flag per child, numbers each PickUp by its child index and removes children already
 * collected. PickUp(id) sets a flag, pays the reward, broadcasts progress and saves both the list
 * and the profile.
 */
using UnityEngine;
using com.ootii.Messages;

public class PickUpGroup : MonoBehaviour
{
    public string DataBlock;

    public int CollectedCount = 0;

    public int TotalCount;

    public int Reward = 1000;

    CheckList Check;

    void Start()
    {
        TotalCount = transform.childCount;

        CheckList data = Data.LoadObject<CheckList>(DataBlock);
        if (data != null)
        {
            Check = data;
            // Resize truncates or pads with false so there is one flag per child; for example, 5
            // saved flags and 7 children leave children 5 and 6 uncollected.
            if (Check.data.Length < TotalCount || Check.data.Length > TotalCount) { System.Array.Resize(ref Check.data, TotalCount); }
        }
        else
        {
            Check = new CheckList();
            Check.data = new bool[transform.childCount];
        }

        // Loaded or new, the list numbers the pickups, so each one saves to its own slot.
        PickUp p;
        for (int i = 0; i < Check.data.Length; i++)
        {
            p = transform.GetChild(i).GetComponent<PickUp>();
            if (p != null)
            {
                p.ID = i;
            }
            if (Check.data[i])
            {
                CollectedCount++;
                // Destroy takes effect only after the frame, so GetChild indexes stay stable for
                // the rest of the loop.
                Destroy(transform.GetChild(i).gameObject);
            }
        }

        // The first progress and cash events are sent 0.1 s after Start instead of at once.
        Invoke("DispatchPickUpEvent", 0.1f);
    }

    public int Count
    {
        get { return CollectedCount; }
        // The setter discards its value, so Count is read-only.
        private set { }
    }

    /// <summary>
    /// id indexes Check.data directly and is the value Start gave the PickUp.
    /// </summary>
    public void PickUp(int id)
    {
        Check.data[id] = true;
        CollectedCount++;
        GameHandler.Profile.Cash += Reward;
        DispatchPickUpEvent();
        SaveData();
    }

    void DispatchPickUpEvent()
    {
        MessageDispatcher.SendMessage(new PickUpMessageEvent() { Type = "pick_up", GroupID = DataBlock, Current = CollectedCount, Total = TotalCount });
        MessageDispatcher.SendMessage("update_cash");
    }

    public void SaveData()
    {
        if (Check != null)
        {
            Data.SaveObject(Check, DataBlock);
        }

        // The profile is saved on every call so the added cash persists.
        Data.SaveProgress(GameHandler.Profile);
    }
}

/*
 * Creates a mission pin under this object for each mission_init message, placed at the mission's
 * world position.
 */
using UnityEngine;
using com.ootii.Messages;

public class PinManager : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        MessageDispatcher.AddListener("mission_init", OnAddPin);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("mission_init", OnAddPin);
    }

    void OnAddPin(IMessage rMessage)
    {
        var evt = rMessage as MissionMessageEvent;
        var pin = Instantiate(PrefabManager.Instance.MissionPinPrefab);
        // Parenting without keeping world position, then setting position, leaves the pin at the
        // mission's world spot under this object.
        pin.transform.SetParent(transform, false);
        pin.transform.position = evt.MissionData.transform.position;
    }
}

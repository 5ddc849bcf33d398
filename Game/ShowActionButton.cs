/*
 * Player-tagged colliders entering and leaving the trigger are the only events that send these
 * messages. Each message carries this object's Checkpoint so listeners know which drop zone it is.
 */
using UnityEngine;
using com.ootii.Messages;

/// <summary>
/// Raises show/hide messages only for the Player entering or leaving a drop zone checkpoint on this
/// object.
/// </summary>
public class ShowActionButton : MonoBehaviour {
    void OnTriggerEnter(Collider c) {
        if(c.tag!="Player") {
            return;
        }
        
        // The Checkpoint is fetched on every event. An object without one, or one whose type is
        // not DropZone, sends nothing.
        Checkpoint Chk = GetComponent<Checkpoint>();
        if(Chk!=null && Chk.Type == CheckPointType.DropZone) {
            MessageDispatcher.SendMessage(new CheckPointMessageEvent() {
                Type = "show_action_button",
                ChkPoint = Chk,
                Sender = this
            });
        }
    }

    void OnTriggerExit(Collider c) {
        if (c.tag != "Player") {
            return;
        }

        Checkpoint Chk = GetComponent<Checkpoint>();
        // Uses the same checks as enter, so each shown button gets a matching hide when the Player
        // leaves.
        if (Chk != null && Chk.Type == CheckPointType.DropZone) {
            MessageDispatcher.SendMessage(new CheckPointMessageEvent() {
                Type = "hide_action_button",
                ChkPoint = Chk,
                Sender = this
            });
        }
    }
}

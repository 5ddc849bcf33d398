/*
 * Runs the radar toggle by broadcasting blip show or hide, swapping the sprite and showing or
 * hiding the mission group. After a hide, a later show is refused until an "empty" message
 * arrives; the LockCheck coroutine waits for that message and then clears the hiding state. Game
 * state changes make the toggle usable in free roam and lock it with an overlay during missions.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.ootii.Messages;

public class RadarViewSwitch : MonoBehaviour {
    public SwapSprite ss;
    public MissionGroup group;
    public Toggle t;
    public GameObject DisabledImage;
    /// <summary>
    /// IsHiding, CheckIsDone and InRoutine together decide whether a show request is refused; they
    /// change only in Switch, OnNoBlips and LockCheck.
    /// </summary>
    private bool IsHiding = false;
    private bool CheckIsDone = false;
    private bool InRoutine = false;

    void Start() {
        MessageDispatcher.AddListener("empty", OnNoBlips);
        MessageDispatcher.AddListener("state_change", OnGameStateChange);
    }

    void OnDestroy() {
        MessageDispatcher.RemoveListener("empty", OnNoBlips);
        MessageDispatcher.RemoveListener("state_change", OnGameStateChange);
    }

    void OnGameStateChange(IMessage rMessage) {
        GameStateMessageEvent ev = rMessage as GameStateMessageEvent;
        switch (ev.State) {
            case PlayState.FreeRoam:
                DisabledImage.SetActive(false);
                t.interactable = true;
                break;
            case PlayState.Mission:
                DisabledImage.SetActive(true);
                t.interactable = false;
                break;
            default:
            break;
        }
    }

    void OnNoBlips(IMessage rMessage) {
        CheckIsDone = true;
    }


    public void Switch(bool v) {
        // A show is refused only after a hide, before "empty" has arrived, and while no wait is
        // running. In that case the wait starts and the toggle is forced back off. While a wait is
        // already running, the request goes to the else branch and shows.
        if(IsHiding && !CheckIsDone && !InRoutine) {
            StartCoroutine("LockCheck");
            t.isOn = false;
        } else {
            if (v) {
                MessageDispatcher.SendMessage("radar_show_blips");
            } else {
                MessageDispatcher.SendMessage("radar_hide_blips");
            }

            ss.ToggleSwap(v);
            group.OnShowHide(v);
            DisabledImage.SetActive(false);
        }
        
        // Every hide starts a new cycle. It clears CheckIsDone, so the next show needs a fresh
        // "empty" message.
        if (!v) {
            DisabledImage.SetActive(true);
            IsHiding = true;
            CheckIsDone = false;
        }
    }

    IEnumerator LockCheck() {
        InRoutine = true;
        // Checks once per frame until OnNoBlips sets the flag.
        while (!CheckIsDone)
            yield return null;
        IsHiding = false;
        InRoutine = false;
    }
}

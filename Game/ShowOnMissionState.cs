/*
 * Each time it is enabled, the object turns itself off unless the game state is Mission.
 */
using UnityEngine;

public class ShowOnMissionState : MonoBehaviour {
    void OnEnable() {
        gameObject.SetActive(GameHandler.State == PlayState.Mission);
    }
}

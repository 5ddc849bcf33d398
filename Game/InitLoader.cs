/*
 * Loads the saved profile into GameHandler.Profile, or creates and saves a default one.
 */
using UnityEngine;
using com.ootii.Messages;
public class InitLoader:MonoBehaviour{

    void Awake() {
        GameHandler.Profile = Data.LoadProgress();
        if (GameHandler.Profile == null) {
            GameHandler.Profile = new PlayerProfile();
            Data.SaveProgress(GameHandler.Profile);
        }
        // The 0.1 second delay lets listeners added in Start receive update_cash and update_nitro.
        Invoke("UpdateStats", 0.1f);
    }

    void UpdateStats() {

        MessageDispatcher.SendMessage("update_cash");
        MessageDispatcher.SendMessage("update_nitro");
    }
}
